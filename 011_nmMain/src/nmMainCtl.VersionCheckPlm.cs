/*
 * Checks whether a calculation module's package descriptor matches the main module's version, and
 * turns the outcome or a network error into a user message. It also periodically saves the project
 * to a temporary file and copies it to a folder or mails it as a snapshot. It runs a parametric
 * calculation on a test core while temporarily swapping shared state and restoring it afterwards.
 * In PLM mode, PlmBeforeProjectLoading redirects an incoming opmx project into a work folder
 * beside the exchange data, and PlmAfterProjectLoading then copies the exchanged model and CAD
 * files into the loaded project's model folders. The outputs of _GetCalc match the version inputs
 * of _CompareFileVersion, which writes its verdict into the same check-info object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ServiceModel;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Threading;
using System.Net.Http;

using nmShared;
using nmNetworkTools;
using nmSharedConst;
using nmGraphs;
using nmGridProtocol;
using nmGrid;
using nmCore;
using nmThreadCore;
using nmOptimizerLib;
using nmNvgPnl;
using nmDetail;
using nmWinControls;
using nmMUI;
using nmProtocol;
using nmChart;
using nmProjInfo;
using nmProjSettings;
using nmStatus;
using nmResult;
using MessageBox = nmWinControls.nmMessageBox;

namespace nmMain
{
  public partial class nmMainCtl : System.Windows.Forms.UserControl
  {
    #region Handlers for calc modules version checking.

    /// <summary>
    /// Handle for returning information about extended calc module files for version checking.
    /// </summary>
    /// <param name="v">Current connection parameters and result checking.</param>
    /// <param name="nMainMajor">Main module major version.</param>
    /// <param name="nMainMinor">Main module minor version.</param>
    /// <param name="fCalc">Output calc module file info.</param>
    /// <param name="nCalcMajor">Output calc module major version.</param>
    /// <param name="nCalcMinor">Output calc module minor version.</param>
    /// <param name="nCalcFileMajor">Output calc module major file version.</param>
    /// <param name="nCalcFileMinor">Output calc module minor file version.</param>
    /// <returns>True - calc version information received successfully.</returns>
    protected bool OnCheckCalcModuleVersions_GetCalc(nmCalcModuleVersionCheckInfo v, long nMainMajor, long nMainMinor, out ZalraVio.ProgramFile fCalc, out long nCalcMajor, out long nCalcMinor, out long nCalcFileMajor, out long nCalcFileMinor)
    {
      // Every output is set before any test, so each early false return still leaves the out
      // values assigned, as C# requires, with -1 marking a part that was not read.
      fCalc = null;
      nCalcMajor = -1;
      nCalcMinor = -1;
      nCalcFileMajor = -1;
      nCalcFileMinor = -1;
      // Если не удалось получить десриптор вычислительного якдра.
      if (v.PackDesk == null || v.PackDesk.Length == 0)
      {
        return false;   // Не смогли получить десриптор.
      }
      // The descriptor bytes in PackDesk are parsed into a manifest; if the stream fails to load,
      // the check ends with false and all outputs keep their defaults.
      ZalraVio.ProgramManifest manDesk = new ZalraVio.ProgramManifest();
      using (MemoryStream s = new MemoryStream(v.PackDesk))
      {
        try
        {
          manDesk.LoadFromStream(s);
        }
        catch (Exception e)
        { 
          return false;   // Не смогли загрузить десриптор из потока
        }
        s.Close();
      }
      // Читаем версию модуля
      try
      {
        // Both parts come from the manifest's package version string. If the minor part throws
        // after the major part was read, nCalcMajor keeps the parsed value while the method
        // returns false.
        nCalcMajor = ZalraVio.LornetroVersionHelper.GetMajorPart(manDesk._sVersion);
        nCalcMinor = ZalraVio.LornetroVersionHelper.GetMinorPart(manDesk._sVersion);
      }
      catch
      {
        return false;   // Не смогли прочитать версию
      }
      // Only an exact match of both parts returns true, and the file search below runs only on a
      // mismatch; e.g. main 3.2 against package 3.2 returns true, against 3.1 it continues.
      if (nMainMajor == nCalcMajor && nMainMinor == nCalcMinor)
        return true;    // Не смотря на то, что мы не нашли файл модуля, версии модулей совпали, файла можно не искать.

      // Потерянии или не правильно названный файл вычислительно модуля. Возможно старый протокол.
      // Ищем файл модуля
      for (int i = 0; i < manDesk._alProgramFiles.Count; i++)
      {
        // Entries are matched by exact, case-sensitive name against the configured calc module
        // update file name; if several entries match, the last one wins because the loop keeps
        // overwriting fCalc.
        ZalraVio.ProgramFile fi = (ZalraVio.ProgramFile)manDesk._alProgramFiles[i];
        if (nmRegMUIConst.nmMUIConst.sCalcModuleUpdateFileName == fi._sFileName)
          fCalc = fi;
      }
      // Читаем файловые версии вычислительного ядра.
      if (fCalc != null)
      {
        try
        {
          // File version parts are read only when a matching entry was found; otherwise
          // nCalcFileMajor and nCalcFileMinor stay -1.
          nCalcFileMajor = ZalraVio.LornetroVersionHelper.GetMajorPart(fCalc._sVersion);
          nCalcFileMinor = ZalraVio.LornetroVersionHelper.GetMinorPart(fCalc._sVersion);
        }
        catch
        {
          return false;
        }
      }
      // Every path past the version match ends in false, including the one where file versions
      // were read, so a false result can still carry filled file-version outputs.
      return false;
    }

    /// <summary>
      /// Checking version compatibility built calculation kernel and the main application.
    /// </summary>
    /// <param name="fMain">Main module version.</param>
    /// <param name="fCalc">Calculation module version.</param>
    /// <param name="nMainMajor">Major the main file version.</param>
    /// <param name="nMainMinor">Minor the main file version.</param>
    /// <param name="nMainFileMajor">Major file version of the main module.</param>
    /// <param name="nMainFileMinor">Minor file version of the main module.</param>
    /// <param name="nCalcMajor">Major calc file version.</param>
    /// <param name="nCalcMinor">Minor calc file version.</param>
    /// <param name="nCalcFileMajor">Major calc file file version.</param>
    /// <param name="nCalcFileMinor">Minor calc file file version.</param>
    /// <param name="v">Checking result.</param>
    protected string OnCheckCalcModuleVersions_CompareFileVersion(ZalraVio.ProgramFile fMain, ZalraVio.ProgramFile fCalc, long nMainMajor, long nMainMinor, long nMainFileMajor, long nMainFileMinor, long nCalcMajor, long nCalcMinor, long nCalcFileMajor, long nCalcFileMinor, nmCalcModuleVersionCheckInfo v)
    {
      // The code is cast before it is tested, so any non-zero code without its own case falls into
      // the default branch below.
      nmNetworkLibErrCodes neErr = (nmNetworkLibErrCodes)v.NetErrorInfo.ErrCode;
      // Обрабатывам ошибки связи.
      if (v.NetErrorInfo.ErrCode != 0)
      {
        // A network error decides the result on its own and skips the version comparison. Only the
        // missing-file case is classed as a mismatch (CalcModuleMajorMore); the rest end as Done
        // with a message naming the connection.
        switch (neErr)
        {
          case nmNetworkLibErrCodes.errFailWaitingFileUpdate:
            {
              v.CheckResult = nmVersionCheckResult.CalcModuleMajorMore;
              return string.Format(nmMUISupport.csMsg_VersionCheckResult_NetFileNotFound, v.Connection.ToString());
            }
          case nmNetworkLibErrCodes.errAutenticationFailed:
            {
              v.CheckResult = nmVersionCheckResult.Done;
              return string.Format(nmMUISupport.csMsg_VersionCheckResult_NetCalcModuleAutenticationFailed, v.Connection.ToString());
            }
          case nmNetworkLibErrCodes.errGetFileHasNoCRC:
            {
              v.CheckResult = nmVersionCheckResult.Done;
              return string.Format(nmMUISupport.csMsg_VersionCheckResult_NetCalcModuleInternalError, v.Connection.ToString());
            }
          case nmNetworkLibErrCodes.errNotConnected:
          case nmNetworkLibErrCodes.errCanNotSendCalcMessageWrongTransmitMode:
          case nmNetworkLibErrCodes.errCanNotSendCalcMessageNotConnected:
          default:
            {
              v.CheckResult = nmVersionCheckResult.Done;
              return string.Format(nmMUISupport.csMsg_VersionCheckResult_NetCalcModuleDisconnected, v.Connection.ToString());
            }
        }
      }
      // Если ошибок связи нет, идем дальше
      //  Сравниваем версии кернела и базовых библиотек.
      if ((fMain == null ? false : fMain._bUsed) == false && (fCalc == null ? false : fCalc._bUsed) == false)
        v.CheckResult = nmVersionCheckResult.Done;
      else if ((fMain == null ? false : fMain._bUsed) != (fCalc == null ? false : fCalc._bUsed))
      {
        // Один используется, а другой нет. Проверяем только главный номер модуля.
        v.CheckResult = nMainMajor < nCalcMajor ? nmVersionCheckResult.CalcModuleMajorLess : (nMainMajor > nCalcMajor ? nmVersionCheckResult.CalcModuleMajorMore : (nMainMinor <= nCalcMinor ? nmVersionCheckResult.CalcModuleMinorLess : nmVersionCheckResult.CalcModuleMinorMore));
      }
      else
      {
        // Все базовые библиотеки используются или используются 
        // Сверяем главный номер версии
        v.CheckResult = nMainFileMajor < nCalcFileMajor ? nmVersionCheckResult.CalcModuleMajorLess : (nMainFileMajor > nCalcFileMajor ? nmVersionCheckResult.CalcModuleMajorMore : (nMainFileMinor < nCalcFileMinor ? nmVersionCheckResult.CalcModuleMinorLess : (nMainFileMinor > nCalcFileMinor ? nmVersionCheckResult.CalcModuleMinorMore : nmVersionCheckResult.Done)));
      }

      // A null entry counts as unused. When neither entry is used, the result is Done. When
      // exactly one is used, only package versions count, and equal minors give
      // CalcModuleMinorLess (main 2.3 vs calc 2.3). When both are used, file versions decide and
      // full equality gives Done; e.g. main 4.1 vs calc 4.2 gives CalcModuleMinorLess. Done falls
      // through to a null return, meaning no message.
      switch (v.CheckResult)
      {
        // Неправильные номера версий или не найден нужный модуль
        case nmVersionCheckResult.CalcModuleMajorLess:
        case nmVersionCheckResult.CalcModuleMinorLess:
        case nmVersionCheckResult.CalcModuleMinorMore:
        case nmVersionCheckResult.CalcModuleMajorMore:
          {
            // Each CalcModule* result maps to the MainModule* message text of the same direction
            // and size; the trailing null is never reached for these four cases.
            if (v.CheckResult == nmVersionCheckResult.CalcModuleMajorLess)
              return string.Format(nmMUISupport.csMsg_VersionCheckResult_MainModuleMajorLess, v.Connection.ToString());
            else if (v.CheckResult == nmVersionCheckResult.CalcModuleMinorLess)
              return string.Format(nmMUISupport.csMsg_VersionCheckResult_MainModuleMinorLess, v.Connection.ToString());
            else if (v.CheckResult == nmVersionCheckResult.CalcModuleMinorMore)
              return string.Format(nmMUISupport.csMsg_VersionCheckResult_MainModuleMinorMore, v.Connection.ToString());
            else if (v.CheckResult == nmVersionCheckResult.CalcModuleMajorMore)
              return string.Format(nmMUISupport.csMsg_VersionCheckResult_MainModuleMajorMore, v.Connection.ToString());
            return null;
          }
      }
      // Все OK версии совпадают
      return null;
    }

    #endregion

    /// <summary>
    /// Only a thread-core sender carries a project to look the model up in; any other sender,
    /// including null, yields null.
    /// </summary>
    private nmModelInfo ModelFromObject(object sender, uint iModelID)
    {
      if (!(sender is nmThreadCoreCls))
        return null;
      nmProjInfoCls InfoToClean = ((nmThreadCoreCls)sender).ProjInfo;
      return InfoToClean.Models.GetItem(iModelID);
    }

    /// <summary>
    /// Get cpu def from object
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <returns>Cpu def</returns>
    private nmCPUDef CpuDefFromObject(object sender)
    {
      // Delegates entirely to the static helper on the thread core class.
      return nmThreadCoreCls.CpuDefFromObject(sender);
    }


    /// <summary>
    /// Accepts either a thread core or a plain core as sender and returns CreateCopy of its
    /// temporary project info; any other sender, including null, gives null.
    /// </summary>
    private nmProjInfo.nmTmpProjInfo CurParamValsFromObject(object sender)
    {
      if (!(sender is nmThreadCoreCls))
      {
        nmCoreCls coreSender = sender as nmCoreCls;
        if (coreSender != null)
        {
          return coreSender.ProjInfo.TmpProjInfo.CreateCopy();
        }
        return null;
      }

      return ((nmThreadCoreCls)sender).ProjInfo.TmpProjInfo.CreateCopy();
    }

    /// <summary>
    /// Snapshots count as enabled when saving to disk, mailing, or both are switched on; with no
    /// project loaded they are off.
    /// </summary>
    private bool IsSnapshotEnabled()
    {
      if (m_ProjInfo == null)
        return false;

      // расчет включен и запрограмированы рассылка снепшотов
      bool bCalcAndSnapshot = m_ProjInfo.bSaveSnapshot2Disk || m_ProjInfo.bSendSnapshot2Email;
      if (!bCalcAndSnapshot)
        return false;

      return true;
    }

    private void StartSnapshotCreation()
    {
      // When neither snapshot target is configured, nothing is started and the timer is left
      // untouched.
      if (!IsSnapshotEnabled())
        return;

      // The interval is in milliseconds, so the project's minutes value is scaled by 60000; e.g.
      // every 5 minutes gives 300000.
      getSnapshotTimer.Interval = 60000 * m_ProjInfo.iCreateSnapshotEveryMin;
      getSnapshotTimer.Start();
    }

    private void StopSnapshotCreation()
    {
      getSnapshotTimer.Stop();
    }
    
    /// <summary>
    /// Saves the project to a temporary file with a status XML attached, then copies it to the
    /// snapshot folder and/or mails it. objGetSnapshotLock keeps two calls from building snapshots
    /// at once. The project lock holds off other project changes while IsSnapshotProject and
    /// sSnapshotStatusXML are set. The finally block clears both and releases the lock on every
    /// exit, early returns included.
    /// </summary>
    private void getSnapshot()
    {
      if (m_ProjInfo == null)
        return;

      lock (objGetSnapshotLock)
      { 
        m_ProjInfo.LockObject.Lock(nmProjInfoLockType.LOCK_PROJ_OTHER);
        try
        {
          m_ProjInfo.IsSnapshotProject = true;

          // Core calculation status and graph progress are combined under one ProjectStatus root
          // and stored unformatted in the project just before the save; finally resets the string
          // to empty.
          XElement coreStatus = nmWindowsFormsExtensions.getCalcStatusXML();
          XElement graphStatus = StatusCtl.GetCalcProgressInXMLForm();

          XDocument Status = new XDocument(new XElement("ProjectStatus", new XElement[] { coreStatus, graphStatus }));
          m_ProjInfo.sSnapshotStatusXML = Status.ToString(SaveOptions.DisableFormatting);

          // GetTempFileName creates an empty file that the save writes over; a failed save or a
          // missing file ends the snapshot without a message.
          string temppath = System.IO.Path.GetTempFileName();

          if (!this.ProjSaveInternal(temppath, true, false))
            return;
          if (!System.IO.File.Exists(temppath))
            return;

          if (m_ProjInfo.bSaveSnapshot2Disk)
          {
            // The destination is built by plain string joining, so the folder value is used
            // without a separator check. Deleting first lets Copy run without an overwrite flag,
            // and File.Delete does nothing when the file is absent.
            string dest = m_ProjInfo.sSnapshotSaveFolder + "\\" + m_ProjInfo.sSnapshotName + nmMUISupport.nmMainCtlExtens;
            System.IO.File.Delete(dest);
            System.IO.File.Copy(temppath, dest);
          }

          if (m_ProjInfo.bSendSnapshot2Email)
          {
            try
            {
              // The temporary file is copied under the snapshot name in the temp directory so the
              // attachment carries that name instead of the random one. An earlier leftover is
              // overwritten, and the copy is deleted after sending.
              string temppath2 = System.IO.Path.GetDirectoryName(temppath) + "\\" + m_ProjInfo.sSnapshotName + nmMUISupport.nmMainCtlExtens;
              System.IO.File.Copy(temppath, temppath2, true);

              nmMailHelper.SendMail(m_ProjInfo.sSnapshotSMTPServer,
              m_ProjInfo.sSnapshotSendFromEmail,
              m_ProjInfo.sSnapshotSendFromEmailPassword,
              m_ProjInfo.sSnapshotSendToEmail,
              m_ProjInfo.bSnapshotEMailUseSSL,
              m_ProjInfo.iSnapshotSMTPServerPort,
              "IOSO e-mail snapshot upload test",
              "This is automatically generated message. Please don't reply. If you have any questions please don't hesitate to contact us by e-mail support@vendor.example",
              temppath2
              );
              System.IO.File.Delete(temppath2);
            }
            catch (Exception ex)
            {
              // A mailing error is shown to the user and ends the snapshot; if saving to disk is
              // enabled, that copy has already been made.
              MessageBox.Show(this, "Error: " + ex.Message, "E-mail snapshot");
              return;
            }
          }

          System.IO.File.Delete(temppath);
          return;
        }
        catch (Exception ex)
        {
          // Any other failure while building or copying is reported in a message box rather than
          // rethrown, and the timer is not stopped here.
          MessageBox.Show(this, "StartSnapshotCreation error: " + ex.Message, "Error");
          return;
        }
        finally
        {
          m_ProjInfo.IsSnapshotProject = false;
          m_ProjInfo.sSnapshotStatusXML = "";
          m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.LOCK_PROJ_OTHER);
        }
      }
    }

    private void getSnapshotTimer_Tick(object sender, System.EventArgs e)
    {
      this.getSnapshot();
    }

    private void sbrStatusBar_PanelClick(object sender, StatusBarPanelClickEventArgs e)
    {
    }

    private void toolBarMessages_CheckedChanged(object sender, EventArgs e)
    {
      // Rebuilds the message view so a changed toolbar toggle takes effect at once.
      ShowMessages();
    }
    
    private void lblMessagesHide_Click(object sender, EventArgs e)
    {
      ResetMessagesVisibility();
    }

    private void ResetMessagesVisibility()
    {
      ShowMessages();
      // Panel and splitter always share one visibility value, flipped from the panel's current
      // state, and the panel is moved to the back of the z-order.
      pnlMessages.Visible = splitterMessages.Visible = !pnlMessages.Visible;
      pnlMessages.SendToBack();
    }

    private void ShowMessages()
    {
      // The HTML is regenerated from the diagnostics log each time, filtered by the error, warning
      // and information toggles.
      wbMessages.DocumentText = iosoDiagnostics.ToStringHtml(tsShowErrors.Checked,
        tsShowWarnings.Checked, tsShowInformations.Checked);
    }

    private void OptAPITimer_Tick(object sender, EventArgs e)
    {
      // A new collector thread starts only when no earlier one is still alive, so collection runs
      // never overlap across ticks.
      if (_xmlFileDataCollectorThread != null && _xmlFileDataCollectorThread.IsAlive)
        return;

      _xmlFileDataCollectorThread = new Thread(XMLApiAppendPointLoadData);
      // The thread gets a copy of the current culture with '.' as decimal separator, so number
      // parsing and formatting in the collector use a dot whatever the user's locale.
      System.Globalization.CultureInfo ci2 = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
      ci2.NumberFormat.NumberDecimalSeparator = ".";
      _xmlFileDataCollectorThread.CurrentCulture = ci2;
      _xmlFileDataCollectorThread.Name = "xml api file data collector thread";
      _xmlFileDataCollectorThread.Start();
    }

    #region Событие наличия текущего решеня параметрической проработки проекта
    private bool nmDetailCtl1_BeforeProjParamCalc(object sender, nmProjSettings.iosoModelLinksWithBtnsCtl.CalculateModes calcMode)
    {
      return SaveIfProjPathNotExists();
    }

    private nmProjSettings.RunCoreResults nmDetailCtl1_hProjParamCalcNeed(object sender, nmProjInfo.nmProjInfoCls projForParamCalc, out List<string> currentPointFilesTmpDirs)
    {
      AddToLog("nmDetailCtl1_hProjParamCalcNeed");

      // The test core is pointed at the passed project and told to keep its per-point temp
      // folders, so they survive the run and can be handed back; the previous flag value is
      // restored in finally.
      test_Core.ProjInfo = projForParamCalc;
      bool noClearTmpDirPrevState = test_Core.NoClearCurrentPointFilesTmpDir;
      test_Core.NoClearCurrentPointFilesTmpDir = true;

      // During the run, connection errors are routed to the test core's manager; the previous
      // handler is saved and put back in finally even if RunCore throws.
      nmNtwrkClient connectionErrHandlerObjPrev = nmNtwrkClient.ConnectionErrHandlerObj;
      nmNtwrkClient.ConnectionErrHandlerObj = test_Core.MainCoreManager;
      AddToLog("Set ConnectionErrHandlerObj: " + ((connectionErrHandlerObjPrev == null) ? "null" : connectionErrHandlerObjPrev.Name));

      RunCoreResults coreRunRes = RunCoreResults.Unknown;
      try
      {
        coreRunRes = dlgCoreWating.RunCore(this,
          nmMUI.nmMUISupport.nmMain_dlgWating_RunModel_Caption, nmMUI.nmMUISupport.nmMain_dlgWating_RunModel_Message, test_Core);
      }
      finally
      {

        AddToLog("Set ConnectionErrHandlerObj: " + ((connectionErrHandlerObjPrev == null) ? "null" : connectionErrHandlerObjPrev.Name));
        nmNtwrkClient.ConnectionErrHandlerObj = connectionErrHandlerObjPrev;
        test_Core.NoClearCurrentPointFilesTmpDir = noClearTmpDirPrevState;
      }

      // The folder list is copied before the core's own list is cleared, so the caller gets the
      // paths and the next run starts with an empty list.
      currentPointFilesTmpDirs = new List<string>(test_Core.CurrentPointFilesTmpDirs);
      test_Core.CurrentPointFilesTmpDirs.Clear();

      return coreRunRes;
    }

    private bool nmDetailCtl1_RequestDoMainVerb(object sender, nmMainVerbs action, object objParams, bool ignoreEnabled)
    {
      return DoMainVerb(action, objParams, ignoreEnabled);
    }

    private void nmDetailCtl_BeforeActivateControl(object sender, nmSharedConst.nmNvgState oldNvgState, nmSharedConst.nmNvgState newNvgState)
    {
      this.BeforeActivateNvgControl(oldNvgState, newNvgState);
    }

    private void nmDetailCtl1_DialogShowAbnormalPointInfo(object sender, nmProtocolPoint p)
    {
      // Point, crash and crash info are all required; if any is missing, an assertion is logged
      // and no dialog appears.
      if (p == null || p.Crash == null || p.Crash.Info == null)
      {
        AddToLogAssert("nmDetailCtl1_DialogShowAbnormalPointInfo: не заполнен один из входных параметров. Диалог не будет показан.");
        return;
      }

      // The model named in the crash info is looked up in the project and used to build the
      // message text.
      string mess = p.Crash.MakeAbnormalMessage(m_ProjInfo.Models[p.Crash.Info.ModelName]);

      using (dlgConfirmAbnormalPoint dlg = new dlgConfirmAbnormalPoint(p.Crash.MakeAbnormalCaption(), mess, p.Crash.Info.Logs, true))
      {
        dlg.ShowDialog(this);
      }
    }

    private void _priFilesController_DoUpdateProject(uint id, bool bFull, string project_path)
    {
      UpdateModelFromProject(id, bFull, true, project_path);
    }

    #endregion

    /// <summary>
    /// Update model from project (wrap DoModelFromGeometry.)
    /// </summary>
    /// <param name="id"></param>
    /// <param name="bFull"></param>
    public void UpdateModelFromProject(uint id, bool bFull, bool bSuspendUpdateFileControll, string project_name = "", geometry_formats required_format = 0)
    {
      // Forwards to the project settings control inside the detail control; a required_format of 0
      // is passed on unchanged.
      nmDetailCtl1.GetProjSettingsCtl.UpdateModelFromProject(id, bFull, bSuspendUpdateFileControll, project_name, required_format);
    }

    #region PLM
    /// <summary>
    /// Перед загрузкой проекта в режиме PLM
    /// </summary>
    /// <param name="projPath">Путь к загружаемому opmx проекту. На входе путь к проекту iosoplm. На выходе путь к проекту IOSO.</param>
    /// <returns>True, если применим режим PLM. False иначе.</returns>
    private bool PlmBeforeProjectLoading(ref string projPath)
    {
      // Only a PLM run with a non-empty path to an opmx file is handled; anything else returns
      // false and leaves projPath unchanged.
      if (!SharedData.IsPlm)
        return false;

      if (string.IsNullOrEmpty(projPath))
        return false;

      if (!nmProjInfoCls.IsProjFileOpmx(projPath))
        return false;

      ParentForm.ShowInTaskbar = true;

      AddToLog("PlmBeforeProjectLoading");

      try
      {
        bool retVal = true;

        // Example: for D:\ex\job.opmx the work folder is D:\ex\<fixed subfolder>\job and the new
        // path is D:\ex\<fixed subfolder>\job\job.opmx.
        string dataExchangeDir = Path.GetDirectoryName(projPath);
        string iosoWorkDir = Path.Combine(Path.Combine(dataExchangeDir, "IOSO"), Path.GetFileNameWithoutExtension(projPath));
        string newOpmxPath = Path.Combine(iosoWorkDir, Path.GetFileName(projPath));
        
        AddToLog("dataExchangeDir: " + dataExchangeDir + "\r\niosoWorkDir: " + iosoWorkDir + "\r\nnewOpmxPath: " + newOpmxPath + "\r\n");

        if (Directory.Exists(iosoWorkDir))
        {
          AddToLog("Old workdir found.");

          // A locked .opm file in an existing work folder means the folder is in use: the user is
          // warned and the application exits.
          if (nmProjInfoCls.IsFileLocked(Path.Combine (iosoWorkDir, Path.GetFileNameWithoutExtension(projPath) + ".opm")))
          {
            MessageBox.ShowWarning(this, nmMUISupport.nmMainCtlPlmLocked);
            ExitApplication();
            return false;
          }

          // retVal means start fresh. A read-only run or a Yes answer keeps the old work folder
          // without copying. No deletes it and recopies the project. Cancel exits.
          if (SharedData.ReadOnlyApp)
          {
            retVal = false;
          }
          else
          {
            DialogResult plmContinue = MessageBox.ShowQuestionYesNoCancel(this, string.Format(nmMUISupport.nmMainCtlPlmContinueQuest, iosoWorkDir), MessageBoxDefaultButton.Button1);
            if (DialogResult.Cancel == plmContinue)
            {
              ExitApplication();
              return false;
            }

            retVal = DialogResult.Yes == plmContinue ? false : true;
          }
          if (retVal)
          {
            AddToLog("Old workdir delete.");

            // Deletion is retried for as long as the user presses OK. Cancel gives up, clears
            // newOpmxPath and returns false, so projPath ends up empty.
            bool repeat = true;
            while (repeat)
            {
              try
              {
                nmPath.DirectoryDelete(iosoWorkDir, true);
                repeat = false;
              }
              catch (Exception ex)
              {
                DialogResult pcne = MessageBox.ShowWarningOkCancel(this, string.Format(nmMUISupport.nmMainCtlPlmCannotDeleteFiles, ex.Message), string.Empty, MessageBoxDefaultButton.Button1);
                if (DialogResult.OK == pcne)
                  repeat = true;
                else
                {
                  repeat = false;
                  newOpmxPath = string.Empty;
                  retVal = false;
                }
              }
            }
          }
        }

        if (retVal)
        {
          AddToLog("Workdir create.");

          // A fresh work folder receives a copy of the incoming project; File.Copy here does not
          // overwrite, and this branch runs only when no old folder exists or it was just deleted.
          nmPath.DirectoryCreate(iosoWorkDir);
          File.Copy(projPath, newOpmxPath);
        }

        AddToLog("Set current proj path: " + newOpmxPath);

        // projPath is replaced on every path that reaches this point, so a false result can still
        // mean the existing work-folder copy is the one to load.
        projPath = newOpmxPath;
        return retVal;
      }
      catch (Exception ex)
      {
        // Exceptions are logged and return false; projPath is still the caller's original value
        // because it is only assigned at the end.
        AddToLog("PlmBeforeProjectLoading", ex, true);
        return false;
      }
    }

    private void ExitApplication()
    {
      Application.Exit();
      ParentForm.Close();
    }

    /// <summary>
    /// После загрузки проекта в режиме PLM
    /// </summary>
    /// <param name="newOpmxPath"></param>
    private void PlmAfterProjectLoading(string newOpmxPath, nmProjInfoCls projInfo)
    {
      if (projInfo == null)
        return;

      // The PLM type is read from shared properties; Unknown means there is nothing to do for this
      // project.
      PlmTypes plmType = (PlmTypes)SharedData.Properties[SharedData.Property_PlmType];
      if (plmType == PlmTypes.Unknown)
        return;

      AddToLog(string.Format("PlmpAfterProjectLoading, PLM: {0}{1}   newOpmxPath: '{2}'{1}   projInfo: '{3}'", plmType, Environment.NewLine, newOpmxPath, (projInfo == null) ? "null" : projInfo.Name));
      AddToLog("Выключить контроль за изменениями файлов: WatchingEnabled = false, _priFilesControllerIgnoreUpdate = false");
      // File watching is switched off and updates are ignored for the whole run, so the copies
      // below are not treated as outside edits. The finally block restores both saved values on
      // every exit, early returns included.
      bool watchingEnabledState = _priFilesController.WatchingEnabled;
      bool priFilesControllerIgnoreUpdateState = _priFilesControllerIgnoreUpdate;
      _priFilesControllerIgnoreUpdate = true;
      _priFilesController.WatchingEnabled = false;
      try
      {
        string iosoDesc = (string)SharedData.Properties[SharedData.Property_PlmPath];

        // файлы создаваемой модели. Кадовые файлы у модели, что создается по умолчанию, и файлы, перечисленные без указания модели.
        //  также мы их будем использовать для определения собираемых проектов CAD-системами
        List<string> modelDefFilePaths;
        // кандидаты на проекты CAD-файлов для перекомпоновки
        List<string> modelDefCadFilesPaths;

        string modelCadProjDef = null;
        // The container base path is derived from the working opmx path, and model folders are
        // resolved under it.
        string opmxDestinationDeploymentBasePath = nmModelInfo.GetOpmxDestinationDeploymentBasePath(newOpmxPath);

        // modelDef collects the files listed without a model; further down, any key with ID 0 is
        // treated as having no model yet.
        nmModelInfo modelDef = new nmModelInfo();
        // информация о файлах моделей (если указана модель, для которой эти файлы).
        Dictionary<nmModelInfo, List<string>> modelFilesInfoDic = new Dictionary<nmModelInfo, List<string>>();
        if (PlmTypes.ModelOptions == plmType)
        {
          // In ModelOptions mode, one collector supplies both the model files and the CAD project
          // candidates, and all of them go to the blank model.
          if (!PlmCollectCadFilesKompas(iosoDesc, out modelDefFilePaths, out modelDefCadFilesPaths))
            return;

          List<string> modelDefFilePathsTmp = new List<string>(modelDefFilePaths);
          modelDefFilePathsTmp.AddRange(modelDefCadFilesPaths);
          modelFilesInfoDic.SetValue(modelDef, modelDefFilePathsTmp);
        }
        else
        {
          // Other modes read a UTF-8 description file; a null load ends processing.
          PlmUniData plmData = PlmUniData.Load(File.ReadAllText(iosoDesc, Encoding.UTF8));
          if (plmData == null)
            return;

          // Заполнение абсолютных путей.
          foreach (PlmUniFile file in plmData.Files)
          {
            // Relative paths are resolved against the description file's folder; e.g. parts\a.dat
            // beside D:\ex\desc becomes D:\ex\parts\a.dat.
            if (!Path.IsPathRooted(file.Path))
              file.Path = Path.Combine(Path.GetDirectoryName(iosoDesc), file.Path);
          }

          foreach (PlmUniFile file in plmData.Files)
          {
            // Определяем модель, которой принадлежит файл.
            nmModelInfo fileModel = modelDef;
            if (null != file.Model)
            {
              // A file's Model is either a name (string) or an ID (unboxed as uint); a model that
              // cannot be found aborts the whole step.
              fileModel = (file.Model is string) ? m_ProjInfo.Models[(string)file.Model] : m_ProjInfo.Models[(uint)file.Model];

              if (null == fileModel)
              {
                AddToLogAssert(string.Format("PlmpAfterProjectLoading. Не найдена модель, указанная для файла '{0}': '{1}'.", file.Path, file.Model));

                return;
              }
            }
            // Paths are grouped per model in the dictionary, so several files can belong to one
            // model.
            modelFilesInfoDic.SetDetailValue(fileModel, file.Path);
          }
        }
        // Проверка наличия файлов моделей.
        foreach (var modelFilePaths in modelFilesInfoDic)
        {
          // Every model's files are checked before anything is copied, so one missing file stops
          // processing with no partial copies.
          if (!ExistsFiles(iosoDesc, modelFilePaths.Value))
            return;
        }

        foreach (var modelFilePaths in modelFilesInfoDic)
        {
          nmModelInfo cadModel = modelFilePaths.Key;
          // The blank model is turned into null so a CAD model is detected or created for its
          // files.
          if (cadModel.ID == 0)
            cadModel = null;

          if (!ExistsFiles(iosoDesc, modelFilePaths.Value))
            return;

          List<string> modelCadFiles;
          List<string> modelCadProjCandidates;

          // The model's files are split into CAD files and project candidates, which the steps
          // below use to pick the project file.
          PlmCollectCadFiles(modelFilePaths.Value, out modelCadFiles, out modelCadProjCandidates);

          List<string> cadProjCandidates = new List<string>();
          Guid cadModelTypeGuid = (null == cadModel) ? Guid.Empty : cadModel.ModelTypeGuid;

          // Without a model, the CAD type is detected from the CAD files; candidates are then
          // filtered to that type, which stays Guid.Empty when nothing is detected.
          if ((null == cadModel) && (modelCadFiles.Count > 0))
          {
            cadModelTypeGuid = DetectCadFileModelType(plmType, modelCadFiles);
          }
          cadProjCandidates = FilterCadFiles(modelCadFiles, cadModelTypeGuid);
          // Если модель для CAD-файлов незаполнена, ищем файлы, не описанные явно. Пытаемся определить для них модель по умолчанию.
          if ((cadProjCandidates.Count > 0) && (null == cadModel))
          {
            // Выделяем файлы CAD-системы.
            modelCadProjDef = FindCadModel(projInfo, cadModelTypeGuid, ref cadModel);

            if ((null != cadModel) && modelFilesInfoDic.ContainsKey(cadModel))
            {
              AddToLogAssert(string.Format("PlmpAfterProjectLoading. Модель '{0}' (ID: {1}), найденная как CAD по умолчанию для CAD-файлов с неуказанными моделями, описана также и напрямую для других файлов. Это недопустимо.", cadModel.Name, cadModel.ID));

              return;
            }
          }

          string modelName1 = null;
          string modelDirPath1 = null;

          if (cadModel != null)
          {
            modelName1 = cadModel.Name;
            modelDirPath1 = cadModel.GetOpmxContainerModelPath(opmxDestinationDeploymentBasePath);
            // An existing model whose container folder is missing gets the folder recreated after
            // a logged warning.
            if (!Directory.Exists(modelDirPath1))
            {
              // пошло что-то не так...
              AddToLogAssert("PlmpAfterProjectLoading. Почему нет каталога с моделями для контейнера с существующей моделью? Какой-то сбой был и для модели не заложили файлы в контейнер?");
              AddToLog(string.Format("WARNING! PlmpAfterProjectLoading. Catalog \"{0}\" not exists. Why?\r\nCreate it.", modelDirPath1));
              nmPath.DirectoryCreate(modelDirPath1);
            }
          }

          // Файлы CAD-систем в модели.
          string cadProjFileSrc = null;
          if (cadProjCandidates.Count > 0)
          {
            // Выбрать кадовый файл из списка candidates.
            cadProjFileSrc = SelectCadProjFile(modelCadProjDef, cadProjCandidates);
            if (cadProjFileSrc == null)
              return;

            // Если не задана модель, определяем имя новой модели и создаем её каталог.
            if (cadModel == null)
            {
              // Определение модели, создание каталога модели.
              string modelModelTypeNmStr = "!UNKNOWN MODEL TYPE!";
              // Types matching neither branch keep the placeholder caption as the base name.
              if (nmModelTypeGuides.KOMPAS3DModel == cadModelTypeGuid) modelModelTypeNmStr = nmMUI.nmMUISupport.csModelNewKOMPASCaption;
              else if (nmModelInfo.isTFlexType(cadModelTypeGuid))
              {
                DescData dd = iosoCAPIModelLibrary.GetDescData(cadModelTypeGuid);
                string dtNm = dd.SoftName;
                modelModelTypeNmStr = (new sw_record(cadModelTypeGuid, dtNm, dd.install_prj_format))._name;
              }

              // A numeric suffix is added until no existing model matches case-insensitively. With
              // 'X' and 'X1' present, the first pass renames to 'X1', the second to 'X2', and the
              // third finds no match and stops.
              modelName1 = modelModelTypeNmStr;
              bool findModel = true;
              int mIdx = 0;
              while (findModel)
              {
                findModel = false;
                mIdx++;
                foreach (nmModelInfo existingModel in projInfo.Models)
                {
                  if (existingModel.Name.Equals(modelName1, StringComparison.InvariantCultureIgnoreCase))
                  {
                    findModel = true;
                    modelName1 = modelModelTypeNmStr + mIdx.ToString();
                  }
                }
              }
              modelDirPath1 = Path.Combine(nmModelInfo.GetOpmxContainerModelsPath(opmxDestinationDeploymentBasePath), modelName1);
              // If a folder with the generated name already exists, it is reused and a warning is
              // logged.
              if (Directory.Exists(modelDirPath1))
              {
                AddToLog(string.Format("WARNING! PlmpAfterProjectLoading. Where did the catalog \"{0}\" come from? Maybe it is user created manually?", modelDirPath1));
              }
              else
              {
                AddToLog(string.Format("CreateDirectory: \"{0}\"", modelDirPath1));
                nmPath.DirectoryCreate(modelDirPath1);
              }
            }

            AddToLogAssertIf("PlmpAfterProjectLoading. Тут не должно быть null == modelDirPath.", null == modelDirPath1);
            AddToLogAssertIf("PlmpAfterProjectLoading. Тут не должно быть null == cadProjFileSrc.", null == cadProjFileSrc);

            // This is the destination of the chosen project file inside the model folder, or null
            // if either part is missing.
            string cadProjFileDest1 = (null == modelDirPath1 || null == cadProjFileSrc) ? null : Path.Combine(modelDirPath1, Path.GetFileName(cadProjFileSrc));
            if (cadProjFileDest1 != null && cadModel != null)
            {
              // For an existing model, its old project path is replaced with the new destination,
              // and old CAD files of that type are removed from the folder before the new files
              // are copied in.
              string modelProjPathOrgL = cadModel.GetModelProjectPath();
              cadModel.ReplacePaths(modelProjPathOrgL, cadProjFileDest1, false, StringComparison.InvariantCultureIgnoreCase);

              PlmDeleteOldModelCadFiles(cadModelTypeGuid, modelDirPath1);
            }
          }

          AddToLogAssertIf("PlmpAfterProjectLoading. Не должно быть тут null == modelDirPath", null == modelDirPath1);

          // Each source is copied with overwrite into the model folder under its file name only,
          // so two sources with the same name become one file. Failures are collected, logged and
          // shown in one warning, and processing continues.
          Dictionary<string, string> copyFailed = new Dictionary<string, string>();
          if (modelDirPath1 != null)
          foreach (string s in modelFilePaths.Value)
          {

            string copyDest = Path.Combine(modelDirPath1, Path.GetFileName(s));
            try
            {
              nmPath.FileCopy(s, copyDest, true);
              AddToLog(string.Format("Copy \"{0}\" to \"{1}\"", s, copyDest));
            }
            catch (Exception ex1)
            {
              copyFailed.Add(s, ex1.Message);
              AddToLog(string.Format("PlmpAfterProjectLoading. Error while copying \"{0}\" to \"{1}\"", s, copyDest), ex1, true);
            }
          }

          if (copyFailed.Count > 0)
          {
            StringBuilder sb = new StringBuilder();
            foreach (var copyF in copyFailed)
            {
              sb.AppendLine("   \"" + copyF.Key + "\": " + copyF.Value);
            }
            string mesq = string.Format(nmMUISupport.nmMainCtlPlmSrcFilesCopyErrContinueQuest, modelDirPath1, sb.ToString());
            AddToLogAssert("PlmpAfterProjectLoading. " + mesq);

            MessageBox.ShowWarning(this, mesq, nmMUISupport.nmMainCtlPlmSrcFilesCopyErrCaption);
          }

          if (cadProjCandidates.Count > 0)
          {
            // Для автоматически определенныой модели создать модель.
            if (cadModel == null)
            {
              AddToLogAssertIf("PlmpAfterProjectLoading 2. Тут не должно быть null == modelName.", null == modelName1);
              AddToLogAssertIf("PlmpAfterProjectLoading 2. Тут не должно быть null == cadProjFileSrc.", null == cadProjFileSrc);
              AddToLog(string.Format("Create CAD model: \"{0}\"", modelName1));
              string cadProjFileDest2 = (null == modelDirPath1 || null == cadProjFileSrc) ? null : Path.Combine(modelDirPath1, Path.GetFileName(cadProjFileSrc));
              // A new model is created from the copied project file and given the generated name;
              // an existing model is instead reloaded from its updated project, and errors there
              // are only logged.
              cadModel = AddNewCADModel(cadModelTypeGuid, cadProjFileDest2, geometry_formats.required_format);
              cadModel.Name = modelName1;
            }
            else
            {
              AddToLog(string.Format("Reinit existed CAD-model: \"{0}\"", modelName1));
              try
              {
                ProjInfoUpdate();

                UpdateModelFromProject(cadModel.ID, false, true, "", geometry_formats.required_format);
              }
              catch (Exception ex2)
              {
                AddToLog("PlmpAfterProjectLoading. A project update error occurred after modifying the Kompas-3D model.", ex2, true);
              }
            }
          }
        }
        // Runs only after every model was handled; any early return above skips it.
        PlmAutoAddSafeFiles();
        AddToLog("PlmAfterProjectLoading finished");
        return;
      }
      catch (Exception exfin)
      {
        AddToLog("PlmAfterProjectLoading", exfin, true);
        return;
      }
      finally
      {
        AddToLog(string.Format("Вернуть состояние контроля за изменениями файлов: WatchingEnabled = {0}, _priFilesControllerIgnoreUpdate = {1}", watchingEnabledState, priFilesControllerIgnoreUpdateState));
        _priFilesController.WatchingEnabled = watchingEnabledState;
        _priFilesControllerIgnoreUpdate = priFilesControllerIgnoreUpdateState;
      }
    }
    #endregion
  }
}
