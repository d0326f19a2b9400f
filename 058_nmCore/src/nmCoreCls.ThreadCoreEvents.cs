/*
 * Handles the events raised by thread cores during a calculation. Most handlers package their
 * arguments into a named message and enqueue it on _dispatcher. _dispatcher_OnMessage later
 * matches the message by name, unpacks the parameters and calls the matching _OnMessage method
 * under a lock; that method checks IsRunning or CanWait before raising this class's own events.
 * The same class also shows the abnormal-point confirmation dialog and acts on its answer, and it
 * checks calc module versions over the network before automatic runs. It also starts and stops the
 * project cache, which is tied to _coreId, and moves old hex-named safe-file folders into
 * per-protocol-point folders. State shared across these paths includes m_pmBraker (lock and
 * abort), _coreId, _clearCache and m_bDoVerbUserBreak.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using nmMUI;
using nmNetworkTools;
using nmOptimizerLib;
using nmProjInfo;
using nmRegMUIConst;
using nmShared;
using nmShared2;
using nmSharedConst;
using nmThreadCore;
using nmWinControls;
using iosoLog;
using norteNo;

namespace nmCore
{
  public partial class nmCoreCls
  {
    /// <summary>
    /// Holds 32 hex characters because of the "N" format. StartCache replaces it with the stored id
    /// when a restorable cache is found, and UpdateSessionId replaces it with a fresh GUID.
    /// </summary>
    private static string _coreId = Guid.NewGuid().ToString("N");

    [Serializable]
    public partial class MainCacheInfo
    {
      /// <summary>
      /// Outer key is a uint and inner key a string. Both levels are concurrent dictionaries, so
      /// entries can be added from several threads without an external lock.
      /// </summary>
      public ConcurrentDictionary<uint, ConcurrentDictionary<string, nmThreadCoreCls.iosoMatchingResultCalcPoint>> ModelInputProtocolMap = new ConcurrentDictionary<uint, ConcurrentDictionary<string, nmThreadCoreCls.iosoMatchingResultCalcPoint>>();
      public List<nmThreadCoreCls.CacheInfo> ThreadCores = new List<nmThreadCoreCls.CacheInfo>();
      public lornetroModelProcessesList ModelsProcessesCurrent = new lornetroModelProcessesList();
      public Dictionary<int, int> ModelsNextConnections = new Dictionary<int, int>();
    }

    public static bool SuppressMsg_nmMainCtlParamCalcComplete;

    /// <summary>
    /// Shows the dialog and reports the user's answer. Calls are serialized first on
    /// oDoVerbBreakInternalLock and then on objLock_ShowDialog. It returns Yes without showing
    /// anything when the handler is disabled or the wait for the GUI protocol load fails, and it
    /// returns No if the dialog throws.
    /// </summary>
    protected nmThreadCore.ConfirmAbnormalPointRetVals DialogConfirmAbnormalPoint(object sender, int iErrorCode, string sCaption, string sMessage, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskInfo, bool bCheckEventHandlerEnabled, Dictionary<string, string> logs, string ip, int elapsedSeconds)
    {
      lock (oDoVerbBreakInternalLock)
      {
        // When bCheckEventHandlerEnabled is false this guard is skipped entirely.
        if (bCheckEventHandlerEnabled && !EventHandlerEnabled)
        {
          this.AddToLog("WARNING! DialogConfirmAbnormalPoint - обработка абнормала отменена (!EventHandlerEnabled). Сюда попадать не должно, должно блокироваться раньше.");
          return ConfirmAbnormalPointRetVals.Yes;
        }

        // A failed wait returns Yes, so the caller goes on to record an abnormal point without
        // asking the user.
        if (!WaitGuiCalcProtocolLoadUnlock())
          return ConfirmAbnormalPointRetVals.Yes;

        lock (objLock_ShowDialog)
        {
          // Cleared again after both the success path and the catch path below.
          m_bShowDialogRuning = true;
          // Stays No if the internal call throws, so the outer overload will abort the
          // calculation.
          ConfirmAbnormalPointRetVals result = ConfirmAbnormalPointRetVals.No;
          try
          {
            // The braker is locked while the dialog is open. If the dialog throws, the catch
            // unlocks it.
            m_pmBraker.Lock();
            AddToLog(string.Format("Показ окна абнормала.\r\nКод ошибки: {0}\r\nЗаголовок: {1}\r\nСообшение: {2}\r\nМодель: {3}\r\nФайл: {4}\r\nПараметр: {5}\r\nСсылочная строка: {6}\r\nЗадача: {7}\r\n",
              iErrorCode, sCaption, sMessage, sModelName, sFileName, sParamName, sRefPoint, sTaskInfo));

            result = DialogConfirmAbnormalPointInternal(sender, iErrorCode, sCaption, sMessage, sModelName, sFileName, sParamName, sRefPoint, sTaskInfo, logs, ip, elapsedSeconds);
            m_pmBraker.UnLock();
          }
          catch (Exception ex)
          {
            m_pmBraker.UnLock();
            AddToLog("Ошибка при показе диалога абнормала.", ex, true);
          }

          m_bShowDialogRuning = false;
          return result;
        }
      }
    }

    /// <summary>
    /// Turns the dialog answer into an action. Yes records an abnormal point from the crash-info
    /// entry matching this error, No aborts at once, and Retry marks the point for recalculation.
    /// When the core is not running it returns No without showing a dialog.
    /// </summary>
    protected nmThreadCore.ConfirmAbnormalPointRetVals DialogConfirmAbnormalPoint(object sender, int iErrorCode, string sCaption, string sMessage, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskInfo, Dictionary<string, string> logs, string ip, int elapsedSeconds)
    {
      if (!IsRunning)
        return ConfirmAbnormalPointRetVals.No;

      ConfirmAbnormalPointRetVals result = DialogConfirmAbnormalPoint(sender, iErrorCode, sCaption, sMessage, sModelName, sFileName, sParamName, sRefPoint, sTaskInfo, true, logs, ip, elapsedSeconds);
      // Reset before the switch, so only a Retry answer leaves this flag true.
      _isPointRecalculation = false;
      switch (result)
      {
        case ConfirmAbnormalPointRetVals.Yes:
          this.AddToLog("OnNtwrlErr: MakeAbnormalPoint");
          // Item finds the crash-description entry for this error, and IndexOf gives its position.
          // If the entry is missing, index is -1: the assert is logged and MakeAbnormalPoint is
          // still called with -1.
          var critF = m_ProjInfo.CrashInfoSettings.InfoList.Item(iErrorCode, nmProjInfoHelper.CrashInfoMsgExtract(sMessage), sModelName, sFileName, sParamName, sRefPoint, sTaskInfo);
          int index = m_ProjInfo.CrashInfoSettings.InfoList.IndexOf(critF);
          AddToLogAssertIf(string.Format("DialogConfirmAbnormalPoint. Описание ошибки не найдено в списке, а должно бы уже там быть:\r\nКод:{0}\r\nОписание:{1}", critF.Code, critF.Description), index < 0);
          MakeAbnormalPoint(sender as nmThreadCoreCls, index);
          break;
        case ConfirmAbnormalPointRetVals.No:
          m_pmBraker.AbortImmediately();
          break;
        case ConfirmAbnormalPointRetVals.Retry:
          _isPointRecalculation = true;
          break;
      }

      return result;
    }

    /// <summary>
    /// Обработчик события возможно уже не действует или уже завершена обработка прерывания.
    /// </summary>
    protected bool EventHandlerEnabled => !m_bIsCalcIterEnd && !m_pmBraker.IsAbortImmediately;

    /// <summary>
    /// True only while a calculation runs, no immediate abort is pending and the user has not
    /// requested a break. The network-error handler and tcore_CanDoAction both use it.
    /// </summary>
    protected bool CanWait()
    {
      return CalcIsRunning && !m_pmBraker.IsAbortImmediately && !m_bDoVerbUserBreak;
    }

    /// <summary>
    /// Adds a connection only when no entry with the same GetUniqID is already present. For
    /// example, two models on the same agent yield one entry carrying the first model's ID.
    /// </summary>
    private void AppendCalcModuleVersionCheckInfoList(ArrayList checkInfoList, long id, IConnectionInfo connection)
    {
      foreach (nmCalcModuleVersionCheckInfo checkInfo in checkInfoList)
        if (checkInfo.Connection.GetUniqID() == connection.GetUniqID())
          return;

      checkInfoList.Add(new nmCalcModuleVersionCheckInfo(id, connection));
    }

    /// <summary>
    /// In model mode, takes each model's registered connection by its connectionSettingsUID and
    /// keeps it with the model ID. In other modes, takes each used master CPU's connection with ID
    /// -1. Only TCPRaw connections are included, and AppendCalcModuleVersionCheckInfoList drops
    /// duplicates.
    /// </summary>
    private ArrayList GetCalcModuleVersionCheckInfoList()
    {
      ArrayList arrayList = new ArrayList();
      var allConnectionsInRResistered = lornetroConnectionInfoHelper.LoadList();
      if (nmProjectMode.ProjectModeModel == m_ProjInfo.Mode)
      {
        foreach (nmModelInfo model in m_ProjInfo.Models)
        {
          var allConnectionsInReg = allConnectionsInRResistered[model.connectionSettingsUID];
          if (allConnectionsInReg.ConnectionMode == IosoConnectionModes.TCPRaw)
            AppendCalcModuleVersionCheckInfoList(arrayList, model.ID, allConnectionsInReg);
        }
      }
      else
      {
        // Connections are merged before the CPU list is scanned, so lookups use the merged set.
        m_ProjInfo.CheckAndMergeConnectionsIfNeed();
        foreach (nmCPUDef cpuDef in m_ProjInfo._alCPUArr)
        {
          if (cpuDef.bUsed && cpuDef.CPUType == nmCPUType.ctMaster)
          {
            var allConnectionsInReg = allConnectionsInRResistered[cpuDef.connection.GetUniqID()];
            if (allConnectionsInReg.ConnectionMode == IosoConnectionModes.TCPRaw)
              AppendCalcModuleVersionCheckInfoList(arrayList, -1L, allConnectionsInReg);
          }
        }
      }
      return arrayList;
    }

    /// <summary>
    /// Returns true at once unless the project exchange type is Automatic. It requests the service
    /// description file from each listed connection and records every network error. A user break
    /// makes it return false; otherwise the answer comes from the OnCheckCalcModuleVersions event
    /// handler.
    /// </summary>
    protected bool CheckCalcModuleVersions()
    {
      if (nmProjDataExchangeType.Automatic != m_ProjInfo.Type)
        return true;
      ArrayList calcModuleVersionCheckInfoList = GetCalcModuleVersionCheckInfoList();
      AddToLog("CheckCalcModuleVersions loop");
      var list = new List<IConnectionInfo>();
      foreach (nmCalcModuleVersionCheckInfo checkInfo in calcModuleVersionCheckInfoList)
        list.Add(checkInfo.Connection);
      // All connections are preprocessed together before any request is made.
      nmNtwrkClient.PreprocessConnections(list);
      nmNtwrkClient ntwrkClient = CreateNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.MainCoreCheckCalcModuleVersions, "MainCoreCheckCalcModuleVersions");
      foreach (nmCalcModuleVersionCheckInfo calcModuleVersionCheckInfo in calcModuleVersionCheckInfoList)
      {
        this.AddToLog(string.Format("PackDesk RequestFile ID: {0}, Connection: {1}", calcModuleVersionCheckInfo.ID, calcModuleVersionCheckInfo.Connection.ToString()));
        // A null PackDesk marks a failed request. The loop then waits out the error and moves on
        // to the next connection.
        calcModuleVersionCheckInfo.PackDesk = ntwrkClient.RequestFile((int)calcModuleVersionCheckInfo.ID, calcModuleVersionCheckInfo.Connection, nmMUIConst.sServDescFileName, true);
        if (calcModuleVersionCheckInfo.PackDesk == null)
        {
          this.AddToLog("ERROR! Не был получен файл packDesk2.data от агента " + calcModuleVersionCheckInfo.Connection.ToString() + ". Возможно, файл отсутствует на стороне агента, агент неактивен (не запущен или завис) или нет доступа к рабочей станции (ее нет в сети).");
          ntwrkClient.WaitError();
        }
        else
          this.AddToLog("PackDesk RequestFile ok");

        // Runs for every entry, successful or not, so the event handler sees each connection's
        // last error state.
        calcModuleVersionCheckInfo.NetErrorInfo.Init(ntwrkClient.LastErrorInfo);
        // Checked only after a request completes, so a break never interrupts a request midway.
        if (m_bDoVerbUserBreak)
          break;
      }
      if (ntwrkClient != null)
      {
        // Servers are shut down and the client disposed before the break check, so the client is
        // released on both return paths.
        ntwrkClient.ShutdownAllServers(false);
        ntwrkClient.Dispose();
      }
      if (m_bDoVerbUserBreak)
        return false;
      return RaiseOnCheckCalcModuleVersions(new OnCheckCalcModuleVersionsEventArgs(calcModuleVersionCheckInfoList));
    }

    /// <summary>
    /// Returns false if the project has no file path. When stored cache info has a CoreId, a
    /// task/non-task mode mismatch clears the cache. Matching mode plus a restorable point count
    /// adopts the stored id and returns true without saving. In every other case it saves fresh
    /// common info under the current _coreId and returns that save's result.
    /// </summary>
    private bool StartCache(bool isTaskRun)
    {
      if (string.IsNullOrWhiteSpace(m_ProjInfo.ProjFilePath))
      {
        AddToLogAssertIf("Вероятно, проект не был сохранен перед запуском. Невозможно определить базовый путь.", true);
        return false;
      }

      // Set before any branch, so StopCache clears the cache while this flag stays true.
      _clearCache = true;
      var cachedInfo = iosoCache.LoadCommonInfo(m_ProjInfo.ProjFilePath, null);
      if (!string.IsNullOrWhiteSpace(cachedInfo.CoreId))
      {
        if (isTaskRun != cachedInfo.isTask)
        {
          iosoCache.Clear(ProjFilePath, m_Log, true);
        }
        else
        {
          // The expected point count is the selected task's protocol count for task runs, or the
          // parametric study's calculated point count otherwise.
          if (iosoCache.isCacheRestorable(cachedInfo, isTaskRun ? m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count : m_ProjInfo.GetParametricStudioCalculatedProtocolPointCount()))
          {
            // Reusing the stored id binds this run to the existing cache contents.
            _coreId = cachedInfo.CoreId;
            return true;
          }
          iosoCache.Clear(ProjFilePath, m_Log, true);
        }
      }

      return iosoCache.SaveCommonInfo(m_ProjInfo, _coreId, isTaskRun);
    }

    /// <summary>
    /// Clears the cache for ProjFilePath only while _clearCache is true.
    /// </summary>
    private void StopCache()
    {
      if (_clearCache)
        iosoCache.Clear(ProjFilePath, m_Log, true);
    }

    /// <summary>
    /// Reads the common info from the cache on every access; nothing is kept in memory.
    /// </summary>
    private iosoCachedCommonInfo CachedBaseInfo => iosoCache.LoadCommonInfo(ProjFilePath, m_Log);

    /// <summary>
    /// Generates a new core id and builds the session id from it with "0". The result is stored
    /// both in _sessionId and in MainCoreManager.SessionID.
    /// </summary>
    private void UpdateSessionId()
    {
      _coreId = Guid.NewGuid().ToString("N");
      MainCoreManager.SessionID = _sessionId = nmSessionId.Format(_coreId, "0");
      this.AddToLog("UpdateSessionId: " + _coreId);
    }

    private void ThreadCoreArr_BeforeBreakCalculation(object sender, bool bSilent, ref bool bCancel)
    {
    }

    private void ThreadCoreArr_AfterBreakCalculation(object sender, bool bSilent)
    {
      // Station status is updated only while the core is running.
      if (!IsRunning)
        return;
      LogSetCoreStatus(((nmThreadCoreCls)sender).CoreName, nmMUISupport.LORNETRO_CalcStationStatus_Completed);
    }

    private void ThreadCoreArr_OnContinueCalculation(object sender)
    {
    }

    private void ThreadCoreArr_OnTerminateAllModels(object sender, TerminateAllModelsReasons reason)
    {
      // Forwarded directly on the calling thread, not through the dispatcher.
      RaiseOnTerminateAllModels(sender, reason);
    }

    private void ThreadCoreArr_OnTaskProtocolUpdate(object sender) { }

    // EVENT HANDLERS
    private void ThreadCoreArr_BeforeRunModels(object sender, nmCalcType enmCalcType, int iCallNum, int optimRetPointCount, ref bool bCancel)
    {
      // The run is never cancelled here. The decision comes later on the dispatcher, where a true
      // result from RaiseBeforeRunModels triggers a user-stop break instead.
      bCancel = false;

      // These keys must match the ones read in _dispatcher_OnMessage, or the cast there throws and
      // is only logged.
      Dictionary<string, object> parameters = new Dictionary<string, object>();
      parameters.Add("sender", sender);
      parameters.Add("enmCalcType", enmCalcType);
      parameters.Add("iCallNum", iCallNum);
      parameters.Add("optimRetPointCount", optimRetPointCount);

      // The message name must match a case in _dispatcher_OnMessage; unknown names are logged as
      // asserts and ignored.
      _dispatcher.Enqueue(new iosoDispatcher.iosoMessage("ThreadCoreArr_BeforeRunModels", parameters));
    }
    /// <summary>
    /// Runs from the dispatcher, so IsRunning is checked again at processing time rather than at
    /// enqueue time.
    /// </summary>
    private void ThreadCoreArr_BeforeRunModels_OnMessage(object sender, nmCalcType enmCalcType, int iCallNum, int optimRetPointCount)
    {
      if (!IsRunning)
        return;
      // перед начиналово пересчета

      // отображать статус для выполняемых расчетов
      LogSetCoreStatus(((nmThreadCoreCls)sender).CoreName, nmMUISupport.LORNETRO_CalcStationStatus_Running);

      // A true result from the event handlers stops the calculation as a user stop.
      if (RaiseBeforeRunModels(sender, iCallNum))
        DoVerbBreakInternal(nmMainVerbBreakModes.MainVerbBreak_UserStop);
    }

    private void ThreadCoreArr_AfterRunModels(object sender)
    {
    }

    private void ThreadCoreArr_OnInitModel(object sender, int iModelID, object additionalInfo)
    {
      Dictionary<string, object> parameters = new Dictionary<string, object>();
      parameters.Add("sender", sender);
      parameters.Add("iModelID", iModelID);
      parameters.Add("additionalInfo", additionalInfo);

      // Queued like the other model notifications, so subscribers receive them in the order they
      // were enqueued.
      _dispatcher.Enqueue(new iosoDispatcher.iosoMessage("ThreadCoreArr_OnInitModel", parameters));
    }
    /// <summary>
    /// Dropped if the core stopped between enqueueing and processing.
    /// </summary>
    private void ThreadCoreArr_OnInitModel_OnMessage(object sender, int iModelID, object additionalInfo)
    {
      if (!IsRunning)
        return;

      RaiseOnInitModel(sender, iModelID, additionalInfo);
    }

    private void ThreadCoreArr_OnRunModel(object sender, int iModelID, object additionalInfo)
    {
      Dictionary<string, object> parameters = new Dictionary<string, object>();
      parameters.Add("sender", sender);
      parameters.Add("iModelID", iModelID);
      parameters.Add("additionalInfo", additionalInfo);

      _dispatcher.Enqueue(new iosoDispatcher.iosoMessage("ThreadCoreArr_OnRunModel", parameters));
    }
    /// <summary>
    /// Dropped if the core stopped between enqueueing and processing.
    /// </summary>
    private void ThreadCoreArr_OnRunModel_OnMessage(object sender, int iModelID, object additionalInfo)
    {
      if (!IsRunning)
        return;

      RaiseOnRunModel(sender, iModelID, additionalInfo);
    }

    private void ThreadCoreArr_OnCalcModel(object sender, int iModelID)
    {
      Dictionary<string, object> parameters = new Dictionary<string, object>();
      parameters.Add("sender", sender);
      parameters.Add("iModelID", iModelID);

      _dispatcher.Enqueue(new iosoDispatcher.iosoMessage("ThreadCoreArr_OnCalcModel", parameters));
    }
    /// <summary>
    /// Dropped if the core stopped between enqueueing and processing.
    /// </summary>
    private void ThreadCoreArr_OnCalcModel_OnMessage(object sender, int iModelID)
    {
      if (!IsRunning)
        return;

      RaiseOnCalcModel(sender, iModelID);
    }

    private void ThreadCoreArr_OnNetworkErrorBreak(object sender, int iModelID, int iErrCode, string sErrStr)
    {
      Dictionary<string, object> parameters = new Dictionary<string, object>();
      parameters.Add("sender", sender);
      parameters.Add("iModelID", iModelID);
      parameters.Add("iErrCode", iErrCode);
      parameters.Add("sErrStr", sErrStr);

      _dispatcher.Enqueue(new iosoDispatcher.iosoMessage("ThreadCoreArr_OnNetworkErrorBreak", parameters));
    }
    /// <summary>
    /// Uses CanWait, which is stricter than IsRunning: errors arriving after an abort or a user
    /// break are ignored.
    /// </summary>
    private void ThreadCoreArr_OnNetworkErrorBreak_OnMessage(object sender, int iModelID, int iErrCode, string sErrStr)
    {
      if (!CanWait())
        return;

      // Error code 4 is only logged as an assert and dropped; the status is not changed and
      // nothing is aborted.
      if (iErrCode == 4)
      {
        AddToLogAssertIf("ThreadCoreArr_OnNetworkErrorBreak_OnMessage. Код EC_SYSERR_CONNECT_TIMEOUT устарел, не обрабатывается.",
          true);
        return;
      }
      LogSetCoreStatus(((nmThreadCoreCls)sender).CoreName, nmMUISupport.LORNETRO_CalcStationStatus_Error);

      // The abort is requested before the error text is shown.
      m_pmBraker.AbortImmediately();
      ShowMessageBoxErr(sErrStr);
    }

    private void ThreadCoreArr_BeforeParamCalculation(object sender)
    {
    }

    /// <summary>
    /// Enqueues the point for the dispatcher. For parametric study runs (no task calculation), the
    /// calling thread then calls Wait with the AppendProtocerPoint mode.
    /// </summary>
    private void ThreadCoreArr_OnParamProtocolUpdate(object sender, object objCalcProtocolPoint, string currentPointTmpSafeFilesDir)
    {
      Dictionary<string, object> parameters = new Dictionary<string, object>();
      parameters.Add("sender", sender);
      parameters.Add("objCalcProtocolPoint", objCalcProtocolPoint);
      parameters.Add("currentPointTmpSafeFilesDir", currentPointTmpSafeFilesDir);

      _dispatcher.Enqueue(new iosoDispatcher.iosoMessage("ThreadCoreArr_OnParamProtocolUpdate", parameters));

      if (!TaskCalcIsRunning)
        lornetroExternalManagement.Wait(lornetroExternalManagement.WaitingModes.AppendProtocerPoint);
    }
    /// <summary>
    /// Unlike the other handlers, this one only logs when the core is not running and still
    /// processes the point.
    /// </summary>
    private void ThreadCoreArr_OnParamProtocolUpdate_OnMessage(object sender, object objCalcProtocolPoint, object currentPointTmpSafeFilesDir)
    {
      if (!IsRunning)
        this.AddToLog("ThreadCoreArr_OnParamProtocolUpdate_OnMessage. !IsRunning.");

      nmCalcProtocolPoint calcProtocolPoint = (nmCalcProtocolPoint)objCalcProtocolPoint;
      nmThreadCoreCls tcore = (nmThreadCoreCls)sender;
      // True for the duration of the update; the finally block resets it even on an early return
      // or an exception.
      _ThreadCoreArr_OnParamProtocolUpdate_OnMessage_called = true;
      try
      {
        if (TaskCalcIsRunning)
        {
          // A false result means the synthetic calculation was terminated. The early return skips
          // clearing IsPointInWork and the status and counter updates below.
          if (!TaskProtocolUpdate(sender, calcProtocolPoint, tcore, (string)currentPointTmpSafeFilesDir))
            return;
        }
        else
        {
          // The approximation map is locked while the point is added, because other threads can
          // touch the same map.
          lock (m_ProjInfo.ParamStudioProtocol.ApproximationMap)
          {
            m_ProjInfo.AppendApproximationMapIfNeed(m_ProjInfo.ParamStudioProtocol.ApproximationMap, calcProtocolPoint);
          }

          ParamProtocolUpdate(sender, calcProtocolPoint, null, (string)currentPointTmpSafeFilesDir);
        }
      }
      catch (Exception ex)
      {
        // Errors are shown to the user and then processing continues, so the point is still marked
        // as no longer in work.
        ShowMessageBox(ex.Message, null, true);
      }
      finally
      {
        _ThreadCoreArr_OnParamProtocolUpdate_OnMessage_called = false;
      }

      calcProtocolPoint.Protocol.IsPointInWork = false;

      LogSetCoreStatus(tcore.CoreName, nmMUISupport.LORNETRO_CalcStationStatus_Waiting);
      // отображать общую статистику 									
      LogIncCoreCalcNum(tcore.CoreName);
    }

    /// <summary>
    /// Finds subfolders whose names are 32 hex characters, under the work path for InternalVersion
    /// below 20 or the temp path otherwise. After the user confirms, it copies each one into the
    /// per-point folder of every matching parametric-study and task protocol point, then deletes
    /// the old folders. It returns false when there is no project, no root, no matching folders,
    /// the user declines, or the deletion throws.
    /// </summary>
    public bool ReformSafeFilesKeyFolders()
    {
      if (ProjInfo == null)
        return false;

      var rootPath = ProjInfo.InternalVersion < 20 ?
        nmModelSafeFileInfo.GetRootDirectoryWorkPath() :
        nmModelSafeFileInfo.GetRootDirectoryTmpPath(false);

      if (!Directory.Exists(rootPath))
        return false;

      var dir = Directory.GetDirectories(rootPath);
      var inParamsKeyList = new List<string>();

      foreach (var d in dir)
      {
        var key = Path.GetFileName(d);
        if (key.Length != 32) // md5
          continue;

        var isHashString = true;
        // Uri.IsHexDigit accepts 0-9, a-f and A-F. So "0123456789abcdef0123456789ABCDEF"
        // qualifies, while a 32-character name containing 'g' is skipped.
        foreach (var c in key)
          if (!Uri.IsHexDigit(c))
          {
            isHashString = false;
            break;
          }

        if (isHashString)
          inParamsKeyList.Add(key);
      }

      if (inParamsKeyList.Count == 0)
        return false;

      if (DialogResult.Yes != nmMessageBox.ShowQuestionYesNo(nmMUISupport.csRenameSafeFilesFolders_Msg))
        return false;

      if (m_ProjInfo.ParamStudioProtocol.Count > 0)
      {
        // The parametric study's name becomes the folder name, with invalid path characters
        // replaced by "_".
        var psName = nmFileHelper.RemoveInvalidFilePathCharacters(m_ProjInfo.GetCurrentParametricStudy().Name, "_");
        for (int protocolIndex = 0; protocolIndex < m_ProjInfo.ParamStudioProtocol.Count; protocolIndex++)
          CopySafeFilesFolder(rootPath, inParamsKeyList, m_ProjInfo.ParamStudioProtocol[protocolIndex], psName, protocolIndex);
      }

      foreach (nmTaskInfo task in (CollectionBase)m_ProjInfo.Tasks)
      {
        // Each task gets its own subpath, and every point of its calc protocol is checked against
        // the found keys.
        var tn = nmModelSafeFileInfo.GetTaskSubPath(task);
        for (int protocolIndex = 0; protocolIndex < task.CalcProtocol.Count; protocolIndex++)
          CopySafeFilesFolder(rootPath, inParamsKeyList, task.CalcProtocol[protocolIndex].Protocol, tn, protocolIndex);
      }

      // старые файлы точек
      var statFolder = "";
      try
      {
        // The old layout deletes only the matched key folders. The newer layout deletes the whole
        // temp root, including anything that did not match.
        if (ProjInfo.InternalVersion < 20)
        {
          foreach (var key in inParamsKeyList)
          {
            statFolder = Path.Combine(rootPath, key);
            nmPath.DirectoryDelete(statFolder, true);
          }
        }
        else
        {
          statFolder = rootPath;
          if (Directory.Exists(statFolder))
            nmPath.DirectoryDelete(statFolder, true);
        }

      }
      catch (Exception)
      {
        // A failed deletion returns false even though the copies have already been made.
        return false;
      }

      return true;
    }

    /// <summary>
    /// Computes the key from the point's input parameters and copies only when a folder with that
    /// key was found. The destination is numbered protocolIndex + 1, so the first point goes to
    /// folder 1. An existing destination is left untouched, so a rerun never overwrites earlier
    /// copies.
    /// </summary>
    private static void CopySafeFilesFolder(string rootPath, List<string> inParamsKeyList, nmProtocolPoint p, string protocolSubdirPath, int protocolIndex)
    {
      var key = nmModelSafeFileInfo.GetUniqNameByInputArr(p.InParams);
      if (!inParamsKeyList.Contains(key))
        return;
      var dstPath = nmModelSafeFileInfo.GetRootDirectoryWorkPath(rootPath, protocolSubdirPath, protocolIndex + 1);
      if (Directory.Exists(dstPath))
        return;
      var srcPath = Path.Combine(rootPath, key);
      lornetroExternalManagement.CopyDirectoryRecursively(srcPath, dstPath, false, false, null);
    }

    /// <summary>
    /// Converts input values to double in place, checks the outputs, computes synthetic parameters,
    /// appends the completed point, and makes sure an abnormal point has a crash record. It returns
    /// false only when a synthetic calculation is terminated; the point is then not appended.
    /// </summary>
    private bool TaskProtocolUpdate(object sender, nmCalcProtocolPoint p, nmThreadCoreCls tcore, string currentPointTmpSafeFilesDir)
    {
      nmTaskInfo taskInfo = m_ProjInfo.Tasks.SelectedTask;

      // 1. привести все переменные к типу double
      for (int i = 0; i < p.Protocol.InParams.Length; i++)
      {
        taskInfo.InParams.Item(i);
        // Non-double inputs are replaced in the protocol array itself, so later consumers see only
        // doubles.
        if (!(p.Protocol.InParams[i] is double))
          p.Protocol.InParams[i] = ConvertWitchCheck(p.Protocol.InParams[i]);
      }

      // 2. проверить Out-ы на NaN и внйти все выходы в goodpoint
      if (!nmTaskParamHelper.ParamsAreNotAbnormal((System.Array)(object[])p.Protocol.OutParams))
      {
        this.AddToLog("ThreadCoreArr_OnParamProtocolUpdate: MakeAbnormalPoint - the outputs abnormal");
        // With abnormal outputs, the outputs are left unconverted and every synthetic value is
        // NaN. The point is still appended below.
        p.Protocol.SyntheticParams = new object[taskInfo.SyntheticParams.Count];
        for (int i = 0; i < p.Protocol.SyntheticParams.Length; i++)
          p.Protocol.SyntheticParams[i] = double.NaN;
      }
      else
      {
        for (int i = 0; i < p.Protocol.OutParams.Length; i++)
        {
          if (!(p.Protocol.OutParams[i] is double))
            p.Protocol.OutParams[i] = ConvertWitchCheck(p.Protocol.OutParams[i]);
        }

        // 3. подсчитать синтетические параметры
        p.Protocol.SyntheticParams = new object[taskInfo.SyntheticParams.Count];
        // Each value is stored before its result is checked. An Abnormal result stops the loop and
        // leaves later slots null; for example, with 3 synthetics and the second abnormal, slot 0
        // and slot 1 hold values and slot 2 stays null.
        for (int i = 0; i < taskInfo.SyntheticParams.Count; i++)
        {
          double synthParamValue;
          var synthParamCalculateResult = CalculateSyntheticParameter(p.Protocol, i, out synthParamValue);
          p.Protocol.SyntheticParams[i] = synthParamValue;
          if (iosoCalculateSyntheticParameterResult.Terminated == synthParamCalculateResult)
          {
            this.AddToLog("ThreadCoreArr_OnParamProtocolUpdate: MakeAbnormalPoint - terminated.");
            return false;
          }

          if (iosoCalculateSyntheticParameterResult.Abnormal == synthParamCalculateResult)
          {
            this.AddToLog("ThreadCoreArr_OnParamProtocolUpdate: MakeAbnormalPoint - the synthetics abnormal");
            break;
          }
        }
      }

      // 4. записать в min|max, ProtocolGood, протокол						
      this.AddToLog("ThreadCoreArr_OnParamProtocolUpdate before AppendTaskCompletedPoint");
      // Reached for both normal and abnormal points; only termination skips it.
      AppendTaskCompletedPoint(tcore.InData, p, null, currentPointTmpSafeFilesDir, sender, false);

      // Checked after appending. An abnormal point that still lacks a crash record gets one
      // through MakeAbnormalPoint with index -1.
      if (p.Protocol.IsAbnormal(true) != nmProtocolPoint.State.Normal)
      {
        AddToLogAssertIf(@"TaskProtocolUpdate. Почему нет описания случая ошибки у этого абнормала?", p.Protocol.Crash == null);
        AddToLogAssertIf(@"TaskProtocolUpdate. Почему нет описания типа ошибки у этого абнормала?", p.Protocol.Crash != null && p.Protocol.Crash.Info == null);
        // если еще нет записи об ошибке у этой точка в этой задачи, то добавляем ее. 
        if (p.Protocol.Crash == null || p.Protocol.Crash.Info == null)
          MakeAbnormalPoint(tcore, -1);
      }

      return true;
    }

    /// <summary>
    /// Adds the point to the main protocol with IterationIndex 1 and reports it as a CSV line. This
    /// happens under the project lock of type CoreCalcProtocolChange, with an inner lock around the
    /// add. The update event is raised after the unlock, even when adding or reporting failed.
    /// </summary>
    private void ParamProtocolUpdate(object sender, nmCalcProtocolPoint p, nmCalcProtocolPoint pOld, string currentPointTmpSafeFilesDir)
    {
      // The catch below takes every exception, so the Unlock after it is always reached.
      m_ProjInfo.LockObject.Lock(nmProjInfoLockType.CoreCalcProtocolChange);
      try
      {
        lock (objThreadCoreArr_OnParamProtocolUpdate_Locker)
        {
          // Parametric points always carry iteration index 1.
          p.IterationIndex = 1;
          m_ProjInfo.MainProtocolAddPoint(p);
        }

        lornetroExternalManagement.ReportProtocolCurrentAppend(p.ToStringCSV(), p.CallIndex, m_ProjInfo.GetBaseModelPath());
      }
      catch (Exception e)
      {
        AddToLog("ERROR! ParamProtocolUpdate. " + e.Message + "\r\n" + e.StackTrace);
      }

      m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.CoreCalcProtocolChange);
      RaiseOnParamProtocolUpdate(sender, p, pOld, currentPointTmpSafeFilesDir);
    }

    private void ThreadCoreArr_OnTaskModify(object sender)
    {
    }

    private void ThreadCoreArr_BeforeLoadRevorgRezFile(object sender) { }

    private void ThreadCoreArr_AfterLoadRevorgRezFile(object sender) { }

    private void ThreadCoreArr_OnStartRevorg(object sender) { }

    /// <summary>
    /// Returns false without asking subscribers when the core is not running.
    /// </summary>
    private bool ThreadCoreArr_OnServerTimeout(object sender, nmServerTimeoutWaiting stwController)
    {
      if (!IsRunning)
        return false;

      return RaiseOnServerTimeout(sender, stwController);
    }

    private DialogResult ThreadCoreArr_OnShowMessageBox(object sender, string message, string caption, MessageBoxButtons button, MessageBoxIcon icon)
    {
      // Returns None without showing anything when the core is not running.
      if (!IsRunning)
        return DialogResult.None;

      return ShowMessageBox(message, caption, button, icon, true);
    }

    private ConfirmAbnormalPointRetVals ThreadCoreArr_OnDialogConfirmAbnormalPoint(object sender, int errorCode, string caption, string message, string modelName, string fileName,
      string paramName, string refPoint, string taskInfo, Dictionary<string, string> logs, string ip, int elapsedSeconds)
    {
      // Returns No when the core is not running; the called overload checks IsRunning again.
      if (!IsRunning)
        return ConfirmAbnormalPointRetVals.No;

      return DialogConfirmAbnormalPoint(sender, errorCode, caption, message, modelName, fileName, paramName, refPoint, taskInfo, logs, ip, elapsedSeconds);
    }

    private void ThreadCoreArr_BreakCalculation(object sender)
    {
      m_pmBraker.AbortImmediately();
    }

    private bool tcore_CanDoAction(object sender, long nAction, object data)
    {
      // An action is allowed only while CanWait holds and the CanDoAction delegate is either
      // absent or approves it.
      return CanWait() && (CanDoAction == null || CanDoAction(sender, nAction, data));
    }

    /// <summary>
    /// Checks Stopped both before and after taking the lock, so a message waiting on the lock while
    /// the dispatcher stops is dropped. The lock runs handlers one at a time. A missing key or a
    /// wrong parameter type throws, which the catch only logs.
    /// </summary>
    private void _dispatcher_OnMessage(object sender, iosoDispatcher.iosoMessage message)
    {
      this.AddToLog("_dispatcher_OnMessage: " + message.Name);

      if (_dispatcher.Stopped)
      {
        this.AddToLog("IGNORED (_dispatcher.Stopped). _dispatcher_OnMessage before lock. " + message.Name);
        return;
      }

      lock (_dispatcher_OnMessage_Locker)
      {
        if (_dispatcher.Stopped)
        {
          this.AddToLog("IGNORED (_dispatcher.Stopped). _dispatcher_OnMessage after lock. " + message.Name);
          return;
        }

        try
        {
          switch (message.Name)
          {
            case "ThreadCoreArr_BeforeRunModels":
              ThreadCoreArr_BeforeRunModels_OnMessage(
                message.Parameters["sender"],
                (nmCalcType)message.Parameters["enmCalcType"],
                (int)message.Parameters["iCallNum"],
                (int)message.Parameters["optimRetPointCount"]);
              break;

            case "ThreadCoreArr_OnInitModel":
              ThreadCoreArr_OnInitModel_OnMessage(
                message.Parameters["sender"],
                (int)message.Parameters["iModelID"],
                message.Parameters["additionalInfo"]);
              break;

            case "ThreadCoreArr_OnRunModel":
              ThreadCoreArr_OnRunModel_OnMessage(
                message.Parameters["sender"],
                (int)message.Parameters["iModelID"],
                message.Parameters["additionalInfo"]);
              break;

            case "ThreadCoreArr_OnCalcModel":
              ThreadCoreArr_OnCalcModel_OnMessage(
                message.Parameters["sender"],
                (int)message.Parameters["iModelID"]);
              break;

            case "ThreadCoreArr_OnParamProtocolUpdate":
              ThreadCoreArr_OnParamProtocolUpdate_OnMessage(
                message.Parameters["sender"], 
                message.Parameters["objCalcProtocolPoint"],
                message.Parameters["currentPointTmpSafeFilesDir"]);
              break;

            case "ThreadCoreArr_OnNetworkErrorBreak":
              ThreadCoreArr_OnNetworkErrorBreak_OnMessage(
                message.Parameters["sender"],
                (int)message.Parameters["iModelID"],
                (int)message.Parameters["iErrCode"],
                (string)message.Parameters["sErrStr"]);
              break;

            case "TermModels":
              ((nmThreadCoreCls)message.Parameters["core"]).TermOrRestartModels((bool)message.Parameters["isTerm"]);
              break;

            default:
              // Unknown message names are logged as asserts and otherwise ignored.
              AddToLogAssertIf("_dispatcher_OnMessage: unknown message. Name: " + message.Name, true);
              break;
          }
        }
        catch (Exception ex)
        {
          // Exceptions from any handler stop here and are only logged.
          this.AddToLog("_dispatcher_OnMessage.", ex, true);
        }
      }
    }
  }
}
