using System;
using System.Collections.Generic;

using iosoLog;
using iosoDispatcher = nmCore.iosoDispatcher;
using iosoMessage = nmCore.iosoDispatcher.iosoMessage;
namespace nmCore
{

  public partial class nmCoreCls
  {

    private void optimizer_OnOptRezFileAvailable(object sender, bool bError, nmSharedConst.nmOptimizerLibErrCodes iErrCode, string sErrUnknStr)
    {
      // The sender is logged only as "null" or the word "sender", never by its value.
      AddToLog(String.Format("Вызвано событие OnOptRezFileAvailable с параметрами: sender = {0}. bError = {1}, iErrCode = {2}, sErrUnknStr = {3}", sender == null ? "null" : "sender", bError, iErrCode.ToString(), sErrUnknStr));
      try
      {
        // A result file that arrives after the calculation has ended, or while an immediate abort
        // is pending, is dropped before anything is read. The optimizer's state and the project
        // data stay untouched.
        if (!CalcIsRunning || m_pmBraker.IsAbortImmediately)
        {
          AddToLog2("optimizer_OnOptRezFileAvailable - расчет окончен, событие игнорируется.");
          return;
        }
        AddToLog2("optimizer_OnOptRezFileAvailable");
        Int32 iOptimizerStatus;
        nmOptimizerLib.OptDataOut optOutData;
        int i, j;
        string cap, msg;
        nmShared.iosoExternalManagement.MessageCodes externalMessageCode;
        string errMessageText;
        if (bError == true)
        {
          errMessageText = nmOptimizerLib.nmOptimizer.getOptLibErrMsgByCodes(WindowOwner, iErrCode, sErrUnknStr, this.m_Log);
          AddToLog("OnOptRezFileAvailable Error Произошла ошибка при работе оптимизатора.:" + errMessageText);
          DoVerbBreakInternal(true);
          return;
        }

        //Чтение результатов работы задачи оптимизации:
        iOptimizerStatus = 0;
        try
        {
          // The sender must be an nmOptimizer. Any other sender makes this cast throw, and the
          // catch below then reports a read error and breaks the run.
          var optimizer = (nmOptimizerLib.nmOptimizer) sender;

          AddToLog("OnOptRezFileAvailable Читаем файл результатов оптимизации");
          optOutData = optimizer.LoadRezOptTaskFile();
          AddToLog("OnOptRezFileAvailable: m_iPrevSerNum = " + m_iPrevSerNum.ToString() + " odoOutOptData.iSerNum: " + optOutData.iSerNum);

          iOptimizerStatus = optOutData.iOptimizerStatus;
          AddToLog("OnOptRezFileAvailable Удачное чтение файла результатов оптимизации. Статус: " + iOptimizerStatus.ToString());
          // The optimizer's output file is deleted only when the status read from it is 0. Any
          // other status leaves the file on disk.
          if (iOptimizerStatus == 0)
          {
            AddToLog("OnOptRezFileAvailable Before nmoOptimizer.DeleteOutOptFile();");
            DeleteOutOptFile();
            AddToLog("OnOptRezFileAvailable After nmoOptimizer.DeleteOutOptFile();");
          }

          LogParallel_RezFile(optOutData);
        }
        catch (Exception ex)
        {
          // If loading the file fails before the status is read, iOptimizerStatus is still 0 here.
          // The message and the log then show 0 as the stop criterion.
          ShowMessageBoxErr(String.Format(nmMUI.nmMUISupport.nmMainCtlFileRezReadErrStopCret, iOptimizerStatus) + ex.Message);
          AddToLog("OnOptRezFileAvailable Error Произошла ошибка при попытке прочесть файл результатов оптимизации. Стоп критерий равен: " + iOptimizerStatus.ToString() + " Текст ошибки чтения: " + ex.Message);

          DoVerbBreakInternal(true);
          return;
        }
        #region ================= запись результатов и тд. ========================
        // The calculation may have been broken while the file was being read. This second check
        // keeps stale results out of the task.
        if (!TaskCalcIsRunning)
        {
          AddToLog("OnOptRezFileAvailable - выполнение расчета было прервано, обработка отменена");
          return;
        }
        // Codes 20 and 13 break the run before anything from the file is stored. The serial
        // number, the optimizer data, Pareto points and counters all keep their previous values.
        // The error box appears only in Optimization mode, but the break happens in every mode.
        if (20 == iOptimizerStatus || 13 == iOptimizerStatus)
        {
          if (m_ProjInfo.Mode == nmSharedConst.nmProjectMode.Optimization)
          {
            nmWinControls.nmMessageBox.ShowError(nmMUI.nmMUISupport.cs_nmCoreCls_AnotherOptimErr);
          }
          DoVerbBreakInternal(true);
          AddToLog("OnOptRezFileAvailable Exit");
          return;
        }
        int iEndedIter;
        // The serial number and the optimizer data are stored only after the status checks above
        // pass.
        m_iPrevSerNum = optOutData.iSerNum;
        m_ProjInfo.Tasks.SelectedTask.OptData = optOutData.aodData;
        AddToLog("OnOptRezFileAvailable: iEndedIter = " + optOutData.iEndedIter.ToString() + ", iEndedCalcCnt = " + optOutData.iEndedCalcCnt.ToString());

        nmProjInfo.nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
        if (m_ProjInfo.Type == nmProjInfo.nmProjDataExchangeType.Manual)
        {
          // In parametrical exchange, every initial point marked ReCalculated is turned into a
          // fully calculated protocol point. Its synthetic parameters are computed and it is
          // appended as a completed point before the initial point list is rebuilt below.
          for (int nPnt = 0; nPnt < nmti.InitialPoints.Count; nPnt++)
          {
            nmProjInfo.nmTaskInitialPointInfo initPnt = nmti.InitialPoints.Item(nPnt);
            if (initPnt.State == nmProjInfo.nmTaskInitialPointState.Caclulated)
            {
              var cp = new nmProjInfo.nmCalcProtocolPoint();
              // The time is taken in UTC through the NowUTC extension on DateTime.
              cp.Protocol.CalcDateTime = nmSharedConst.DateTimeExtension.NowUTC(default(DateTime));
              cp.Protocol.bFullCalculatedPoint = true;
              cp.Protocol.IsPointInWork = false;
              cp.Protocol.InParams = initPnt.InParams;
              cp.Protocol.OutParams = initPnt.OutParams;
              nmProjInfo.nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(ProjInfo, nmti, cp);
              // The last argument marks the point as coming from the parametric recalculation
              // path.
              AppendTaskCompletedPoint(new nmOptimizerLib.AMDataIn(), cp, null, null, this, true);
            }
          }

          // If arrInPntMustStayInTaskNums is null, the count is 0. The task's initial points are
          // then replaced by an empty collection.
          var ptsFalseData = optOutData.arrInPntMustStayInTaskNums == null ? 0 : optOutData.arrInPntMustStayInTaskNums.Length;
          var tmpInPointInfo = new nmProjInfo.nmTaskInitialPointInfoCln();
          // The kept points follow the order of arrInPntMustStayInTaskNums, not their original
          // order. A number listed twice adds the matching point twice. A number with no matching
          // iIndex adds nothing. Example: a list of {5, 2, 5} over points with indexes 2 and 5
          // gives 5, 2, 5.
          for (int i4 = 0; i4 < ptsFalseData; i4++)
          {
            int targetTnt = optOutData.arrInPntMustStayInTaskNums[i4];
            for (int nPnt = 0; nPnt < nmti.InitialPoints.Count; nPnt++)
            {
              nmProjInfo.nmTaskInitialPointInfo initPnt = nmti.InitialPoints.Item(nPnt);
              if (initPnt.iIndex == targetTnt)
              {
                tmpInPointInfo.Add(initPnt);
              }
            }
          }
          nmti.InitialPoints = tmpInPointInfo;
        }

        // Only the last entry of apiPareto is recorded, tagged with the ended iteration. Earlier
        // entries are assumed to have been stored when their own files arrived.
        i = optOutData.apiPareto == null ? 0 : optOutData.apiPareto.Length;
        if (i > 0)
        {
          var pp = new nmProjInfo.nmParetoPoint();
          nmOptimizerLib.ArrParetoInd api = optOutData.apiPareto[i - 1];
          pp.IterationIndex = optOutData.iEndedIter;
          pp.PointIndexes = api.arrParetoPntNum;
          nmti.ParetoPoints.Add(pp);
          // The CSV line's direction and content follow the external management settings: serial
          // append to the end, and only valuable parameters.
          nmShared.iosoExternalManagement.ReportParetoCurrentAppend(
            pp.ToStringCSV(nmShared.iosoExternalManagement.ReportFileRecordingDirection ==
              nmShared.iosoExternalManagement.ReportFileRecordingDirections.SeriallyToTheEnd,
              nmShared.iosoExternalManagement.ParetoContentType == nmShared.iosoExternalManagement.ParetoContentTypes.OnlyValuableParams));
        }
        nmti.iEndedIter = optOutData.iEndedIter;
        nmti.iEndedCalcCnt = optOutData.iEndedCalcCnt;

        // A mismatch between the protocol size and the optimizer's completed count is only logged.
        // The data is not corrected. A negative difference means the optimizer counts more points
        // than the protocol holds.
        int iDiff = nmti.CalcProtocol.Count - nmti.iEndedCalcCnt;
        if (iDiff != 0)
        {
          if (iDiff < 0)
          {
            AddToLog(String.Format("ERROR! Совершенно недопустимо и непонятно, когда nmti.iEndedCalcCnt({0}) > nmti.CalcProtocol.Count({1})", nmti.iEndedCalcCnt, nmti.CalcProtocol.Count));
          }
          else
          {
            AddToLog(String.Format("WARNING! nmti.iEndedCalcCnt({0}) < nmti.CalcProtocol.Count({1})", nmti.iEndedCalcCnt, nmti.CalcProtocol.Count));
          }
        }

        // The Pareto count is read only when at least one iteration has ended. With iEndedIter = 3
        // and iInterCountAfterStart = 2, the count comes from apiPareto[1]. An
        // iInterCountAfterStart of 0 reports a Pareto count of 0.
        iEndedIter = optOutData.iEndedIter - 1;
        j = 0;
        if (iEndedIter >= 0 && optOutData.iInterCountAfterStart > 0)
        {
          // A null apiPareto reports a Pareto count of 0 instead of indexing.
          j = optOutData.apiPareto == null ? 0 : optOutData.apiPareto[optOutData.iInterCountAfterStart - 1].iCntParetoOptNum;
        }
        // Subscribers get the raw status, the ended iteration and the Pareto count before the stop
        // criterion is handled below.
        RaiseOnLoadOptimizerOutFile(optOutData.iOptimizerStatus, optOutData.iEndedIter, j);

        cap = nmMUI.nmMUISupport.cs_nmCoreCls_OptimizationCompleted;
        // Any status other than Finished pauses the taskbar progress, shows an information overlay
        // and sets the station status to error. This happens before the specific reason is shown.
        if (optOutData.iOptimizerStatus != (Int32)nmOptimizerLib.nmOptimizerStatus.Continue)
        {
          nmShared.nmWindowsFormsExtensions.SetTaskbarOverlayIcon(FormFromControl(WindowOwner), System.Drawing.SystemIcons.Information, string.Empty);
          nmShared.nmWindowsFormsExtensions.SetTaskbarProgressState(FormFromControl(WindowOwner), Windows7.DesktopIntegration.Windows7Taskbar.ThumbnailProgressState.Paused);
          nmShared.nmWindowsFormsExtensions.Status = nmMUI.nmMUISupport.IOSO_CalcStationStatus_Error;
        }
        externalMessageCode = 0;
        // Each stop reason sets the status text, shows a message box and picks the code for
        // external management. Crashed and LostConnection set only the code and show no box. Their
        // status text keeps whatever value it had before.
        switch ((nmOptimizerLib.nmOptimizerStatus) optOutData.iOptimizerStatus)
        {
          case nmOptimizerLib.nmOptimizerStatus.StopCritEndIter:
            nmShared.nmWindowsFormsExtensions.CalcStatusMessage = nmMUI.nmMUISupport.nmMainCtlStopCritEndIterMsg;
            this.ShowMessageBox(nmMUI.nmMUISupport.nmMainCtlStopCritEndIterMsg, cap, false);
            externalMessageCode = nmShared.iosoExternalManagement.MessageCodes.OptimizerStatus_IterationCount;
            break;
          case nmOptimizerLib.nmOptimizerStatus.StopCritMaxTime:
            nmShared.nmWindowsFormsExtensions.CalcStatusMessage = nmMUI.nmMUISupport.nmMainCtlStopCritMaxTimeMsg;
            this.ShowMessageBox(nmMUI.nmMUISupport.nmMainCtlStopCritMaxTimeMsg, cap, false);
            externalMessageCode = nmShared.iosoExternalManagement.MessageCodes.OptimizerStatus_TimeCalc;
            break;
          case nmOptimizerLib.nmOptimizerStatus.StopCritToznost:
            nmShared.nmWindowsFormsExtensions.CalcStatusMessage = nmMUI.nmMUISupport.nmMainCtlStopCritToznostMsg;
            this.ShowMessageBox(nmMUI.nmMUISupport.nmMainCtlStopCritToznostMsg, cap, false);
            externalMessageCode = nmShared.iosoExternalManagement.MessageCodes.OptimizerStatus_Deviation;
            break;
          case nmOptimizerLib.nmOptimizerStatus.StopCritDegeneration:
            nmShared.nmWindowsFormsExtensions.CalcStatusMessage = nmMUI.nmMUISupport.nmMainCtlStopCritDegenerationMsg;
            this.ShowMessageBox(nmMUI.nmMUISupport.nmMainCtlStopCritDegenerationMsg, cap, false);
            externalMessageCode = nmShared.iosoExternalManagement.MessageCodes.OptimizerStatus_Degeneration;
            break;
          case nmOptimizerLib.nmOptimizerStatus.StopCritDiapazon:
            nmShared.nmWindowsFormsExtensions.CalcStatusMessage = nmMUI.nmMUISupport.nmMainCtlStopCritDiapazonMsg;
            this.ShowMessageBox(nmMUI.nmMUISupport.nmMainCtlStopCritDiapazonMsg, cap, false);
            externalMessageCode = nmShared.iosoExternalManagement.MessageCodes.OptimizerStatus_Atom;
            break;
          case nmOptimizerLib.nmOptimizerStatus.StopCritRemoteServerBreak:
            nmShared.nmWindowsFormsExtensions.CalcStatusMessage = nmMUI.nmMUISupport.nmMainRemoteServerBreakMsg;
            this.ShowMessageBox(nmMUI.nmMUISupport.nmMainRemoteServerBreakMsg, cap, false);
            // A break reported by the optimizer is passed to external management as an interrupted
            // model calculation, not as its own optimizer status.
            externalMessageCode = nmShared.iosoExternalManagement.MessageCodes.ModelCalcInterrupted;
            break;
          case nmOptimizerLib.nmOptimizerStatus.Continue:
            break;
          case nmOptimizerLib.nmOptimizerStatus.StopCritServerStartDenied:
            externalMessageCode = nmShared.iosoExternalManagement.MessageCodes.ModelCalcInterrupted;
            break;
          case nmOptimizerLib.nmOptimizerStatus.StopCritProtectionError:
            nmShared.nmWindowsFormsExtensions.CalcStatusMessage = nmMUI.nmMUISupport.nmMainCtlStopCritProtectionErrorMsg;
            this.ShowMessageBox(nmMUI.nmMUISupport.nmMainCtlStopCritProtectionErrorMsg, cap, false);
            externalMessageCode = nmShared.iosoExternalManagement.MessageCodes.OptimizerStatus_ProtectionError;
            break;
          case nmOptimizerLib.nmOptimizerStatus.StopCritProtectonCopyNumError:
            externalMessageCode = nmShared.iosoExternalManagement.MessageCodes.ModelCalcInterrupted;
            break;
          // An unknown status is shown with its numeric value and reported as an interrupted model
          // calculation.
          default:
            if ((Int32)nmOptimizerLib.nmOptimizerStatus.Continue != optOutData.iOptimizerStatus)
            {
              msg = String.Format(nmMUI.nmMUISupport.nmMainCtlStopCritUnknownMsg, optOutData.iOptimizerStatus);
              nmShared.nmWindowsFormsExtensions.CalcStatusMessage = msg;
              this.ShowMessageBox(msg, cap, false);
              externalMessageCode = nmShared.iosoExternalManagement.MessageCodes.ModelCalcInterrupted;
            }
            break;
        }
        // LastMessage is set before the break, so external management can read the stop reason
        // while the break is running.
        if (optOutData.iOptimizerStatus != (Int32) nmOptimizerLib.nmOptimizerStatus.Continue)
        {
          nmShared.iosoExternalManagement.LastMessage = new nmShared.iosoExternalManagement.MessageInfo(
            externalMessageCode, nmShared.nmWindowsFormsExtensions.CalcStatusMessage);
          DoVerbBreakInternal(true);
        }

        // In parametrical exchange, cached completed points need special handling. The lock is
        // shared with the break logic, so the decision and the merge cannot interleave with a
        // break.
        if (m_ProjInfo.Type == nmProjInfo.nmProjDataExchangeType.Manual && _alCompletedPointsCache.Count > 0)
        {
          lock (oDoVerbBreakInternalLock)
          {
            // While the optimizer is still running and waiting is allowed, it is stopped so the
            // remaining parametric queue can be merged. The cache is then discarded by the
            // clearing below.
            if (!m_nmoOptimizer.OptimizerFinished && CanWait())
            {
              StopOptimizer(nmOptimizerLib.nmOptimizer.StopContexts.MergingRemainingPointsFromParametricQueue);
            }
            else
            {
              // Otherwise the cached points are kept in the task, and the method returns before
              // the completed points are cleared.
              nmti.CompletedPoints.AddRange(_alCompletedPointsCache);
              alCompletedPointsCacheClear();
              AddToLog("OnOptRezFileAvailable Exit2");
              return;
            }    
          }
        }    
        // On every other path the task's completed points and the cache are both emptied.
        nmti.CompletedPoints.Clear();
        alCompletedPointsCacheClear();
        AddToLog("OnOptRezFileAvailable Exit");

        #endregion ====================
      }
      catch (Exception exc)
      {
        AddToLog("ERROR! optimizer_OnOptRezFileAvailable: "+exc.Message + "\r\n" + exc.StackTrace);
        nmWinControls.nmMessageBox.ShowError("Unexpected error occured at optimizer results handling: " + exc.Message);
      }
    }

    /// <summary>
    /// Обработчик события ошибка в работе сетевой библиотеки клиента
    /// </summary>
    /// <returns>Код, который следует вернуть сетевой библиотеке</returns>
    private int _mainCoreManager_OnNtwrlErr(object sender, int iModelID, int iErrCode, string sErrStr)
    {
      // This is a reentrancy guard. An error raised while the previous one is still being handled
      // is only logged, and 0 goes back to the network library.
      if (m_bOnNtwrlErrRuning)
      {
        AddToLog("WARNING! OnNtwrlErr: обработка события заблокирована (m_bOnNtwrlErrRuning == true).");
        return 0;
      }
      if (ProjInfo == null)
      {
        return 0;
      }
      // Errors from a network client of another session are ignored. The sender must be an
      // nmNtwrkClient, or this cast throws.
      if (_sessionId != ((nmNetworkTools.nmNtwrkClient)sender).SessionID)
      {
        return 0;
      }
      m_bOnNtwrlErrRuning = true;
      var retVal = 0;
      try
      {
        switch ((nmSharedConst.nmNetworkLibErrCodes)iErrCode)
        {
          // For KeepAliveErr, the model ID argument carries the port and the error string carries
          // the IP address.
          case nmSharedConst.nmNetworkLibErrCodes.KeepAliveErr:
              var port = iModelID;
              var ip = sErrStr;
              var strIpModels = "";
              foreach (nmProjInfo.nmModelInfo itemModel in m_ProjInfo.Models)
              {
                  // Every model on the lost IP and port is listed in the message, so several
                  // models can appear for one connection.
                  if (itemModel.IP == ip && itemModel.Port == port)
                  {
                      // A model with no name is shown by its local path.
                      var modelName = !String.IsNullOrEmpty(itemModel.Name) && itemModel.Name.Length > 0
                          ? itemModel.Name
                          : itemModel.LocalPath;
                      strIpModels += String.Format(nmMUI.nmMUISupport.csCoreCls_OnNtwrlErr_ErrServerSettings_ModelInfo,
                          modelName);
                  }
              }

              strIpModels = String.Format(nmMUI.nmMUISupport.csCoreCls_OnNtwrlErr_ErrServerSettings, ip, port,
                  strIpModels);

              // The user is told the calculation will stop before the break is started.
              ShowMessageBox(
                nmShared.nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmSharedConst.nmNetworkLibErrCodes)iErrCode,
                  ip + ":" + port, m_Log) + "\r\nРасчет будет остановлен.",
                "Соединение потеряно: " + ip + ":" + port,
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, true);
              AddToLog("Перепрыгнуть через поток для вызова DoVerbBreakInternal. Начали...");
              // The break runs on a new thread. This handler returns to the network library
              // without waiting for DoVerbBreakInternal to finish.
              var posponeDobreakThread = new System.Threading.Thread(delegate()
              {
                AddToLog("Закончили. Перепрыгнули через поток, вызываем DoVerbBreakInternal.");
                DoVerbBreakInternal(true);
              });
              posponeDobreakThread.Start();
              // Returning here still runs the finally block, which releases the reentrancy guard.
              return retVal;
          case nmSharedConst.nmNetworkLibErrCodes.KeepAliveErrModel:
          case nmSharedConst.nmNetworkLibErrCodes.CloseReason_Timeout:
            // These codes are not expected from this library. They are only asserted in the log,
            // and the run continues.
            AddToLogAssertIf("_mainCoreManager_OnNtwrlErr. Не ожидался код ошибки: " + iErrCode.ToString(), true);
            break;
          // All other error codes are ignored, and 0 is returned.
          default:
            return retVal;
        }
      }
      catch (Exception ex)
      {
        AddToLog("Ошибка в OnNtwrlErr!", ex, true);
      }
      finally
      {
        // The guard is released on every path, including exceptions, so later network errors are
        // handled again.
        m_bOnNtwrlErrRuning = false;
      }
      return retVal;
    }


    #region ==================== События ==============================
    #region ------------------------------- OnCoresStartStopStatusChange -------------------------------
    /// <summary>
    /// Делегат для события "когда происходит обновление статуса процесса старта - останова"
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iPercent">Процент выполнения действия.</param>
    /// <param name="sMessage">Сообщение о событии. Например, имя останавливаемой модели.</param>
    /// <param name="sCaption">Заголовок при выводе на экран сообщения о начале расчета.</param>
    public event nmThreadCore.nmCoreEventHandler_OnCoresStartStopStatusChange OnCoresStartStopStatusChange;

    /// <summary>
    /// Вызвать событие N после полного достижения < "когда происходит обновление статуса процесса старта - останова">
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iPercent">Процент выполнения действия.</param>
    /// <param name="sMessage">Сообщение о событии. Например, имя останавливаемой модели.</param>
    /// <param name="sCaption">Заголовок при выводе на экран сообщения о начале расчета.</param>
    protected virtual void RaiseOnCoresStartStopStatusChange(object sender, Int32 iPercent, string sMessage, string sCaption)
    {
      // The short overload always asks subscribers to end the line.
      RaiseOnCoresStartStopStatusChange(sender, iPercent, sMessage, sCaption, true);
    }
    protected virtual void RaiseOnCoresStartStopStatusChange(object sender, Int32 iPercent, string sMessage, string sCaption, bool bSetEndLine)
    {
      AddToLog("MainCore: RaiseOnCoresStartStopStatusChange");
      // Raising the event waits while a message box is open. Messages are pumped every 100 ms so
      // the box stays responsive. If the box never closes, this call never returns.
      while(nmWinControls.nmMessageBox.IsShowing)
      {
        System.Threading.Thread.CurrentThread.Join(100);
        System.Windows.Forms.Application.DoEvents();
      }
      if (OnCoresStartStopStatusChange != null)
      {
        // bSetEndLine is passed as the fifth event argument.
        nmShared.MTDelegate.Invoke(OnCoresStartStopStatusChange, new object[] { this, iPercent, sMessage, sCaption, bSetEndLine });
      }
    }
    #endregion
    #region ------------------------------- BeforeCreateOptimizerInFile -------------------
    /// <summary>
    /// Делегат для события "до создания входного файла оптимизатора(единоразово для расчета)". Используется только в многопоточном расчете.
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    public event nmThreadCore.nmCoreEventHandler_BeforeCreateOptimizerInFile BeforeCreateOptimizerInFile;

    /// <summary>
    /// Вызвать событие N после полного достижения < "BeforeCreateOptimizerInFile". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    protected void RaiseBeforeCreateOptimizerInFile(object sender)
    {
      AddToLog("MainCore: RaiseBeforeCreateOptimizerInFile");
      if (BeforeCreateOptimizerInFile != null)
      {
        nmShared.MTDelegate.Invoke(BeforeCreateOptimizerInFile, new object[] {sender});
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "BeforeCreateOptimizerInFile". >
    /// </summary>
    protected void RaiseBeforeCreateOptimizerInFile()
    {
      RaiseBeforeCreateOptimizerInFile(this);
    }
    #endregion

    #region ------------------  BeforeCheckPing -----------------------------
    /// <summary>
    /// Делегат для события "До проверки пинга".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    public event nmThreadCore.nmCoreEventHandler_BeforeCheckPing BeforeCheckPing;

    /// <summary>
    /// Вызвать событие N после полного достижения < "BeforeCheckPing". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    protected void RaiseBeforeCheckPing(object sender)
    {
      AddToLog("BeforeCheckPing enter");
      if (BeforeCheckPing != null)
      {
        nmShared.MTDelegate.Invoke(BeforeCheckPing, new object[] { sender });
      }
      AddToLog("BeforeCheckPing exit");
    }
    #endregion

    #region ------------------  AfterCheckPing -----------------------------
    /// <summary>
    /// Делегат для события "После проверки пинга".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    public event nmThreadCore.nmCoreEventHandler_AfterCheckPing AfterCheckPing;

    /// <summary>
    /// Вызвать событие N после полного достижения < "AfterCheckPing". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    protected void RaiseAfterCheckPing(object sender)
    {
      AddToLog("AfterCheckPing enter");
      if (AfterCheckPing != null)
      {
        nmShared.MTDelegate.Invoke(AfterCheckPing, new object[] { sender });
      }
      AddToLog("AfterCheckPing exit");
    }
    #endregion

    #region ------------------------------- AfterCreateOptimizerInFile -------------------
    /// <summary>
    /// Делегат для события "после создания входного файла оптимизатора(единоразово для расчета)". Используется только в многопоточном расчете.
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    public event nmThreadCore.nmCoreEventHandler_AfterCreateOptimizerInFile AfterCreateOptimizerInFile;

    /// <summary>
    /// Вызвать событие N после полного достижения < "AfterCreateOptimizerInFile". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    protected void RaiseAfterCreateOptimizerInFile(object sender)
    {
      AddToLog("MainCore: RaiseAfterCreateOptimizerInFile");
      if (AfterCreateOptimizerInFile != null)
      {
        nmShared.MTDelegate.Invoke(AfterCreateOptimizerInFile, new object[] {sender});
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "AfterCreateOptimizerInFile". >
    /// </summary>
    protected void RaiseAfterCreateOptimizerInFile()
    {
      RaiseAfterCreateOptimizerInFile(this);
    }
    #endregion

    #region ------------------------------- OnLoadOptimizerOutFile -------------------
    /// <summary>
    /// Делегат для события "сразу после получения файла результатов: OptOut-файл прочтен, но необработан"
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iOptimizerStatus">Код статуса оптимизации.</param>
    /// <param name="iEndedIter">Номер завершенной итерации.</param>
    /// <param name="iParetoCurCount">Количество найденных парето-точек.</param>
    public event nmThreadCore.nmCoreEventHandler_OnLoadOptimizerOutFile OnLoadOptimizerOutFile;

    /// <summary>
    /// Вызвать событие N после полного достижения < "сразу после получения файла результатов: OptOut-файл прочтен, но необработан". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iOptimizerStatus">Код статуса оптимизации.</param>
    /// <param name="iEndedIter">Номер завершенной итерации.</param>
    /// <param name="iParetoCurCount">Количество найденных парето-точек.</param>
    protected void RaiseOnLoadOptimizerOutFile(object sender, int iOptimizerStatus, int iEndedIter, int iParetoCurCount)
    {
      AddToLog("MainCore: RaiseOnLoadOptimizerOutFile");
      if (OnLoadOptimizerOutFile != null)
      {
        nmShared.MTDelegate.Invoke(OnLoadOptimizerOutFile, new object[] {sender, iOptimizerStatus, iEndedIter, iParetoCurCount});
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "сразу после получения файла результатов: OptOut-файл прочтен, но необработан" >
    /// </summary>
    /// <param name="iOptimizerStatus">Код статуса оптимизации.</param>
    /// <param name="iEndedIter">Номер завершенной итерации.</param>
    /// <param name="iParetoCurCount">Количество найденных парето-точек.</param>
    protected void RaiseOnLoadOptimizerOutFile(int iOptimizerStatus, int iEndedIter, int iParetoCurCount)
    {
      RaiseOnLoadOptimizerOutFile(this, iOptimizerStatus, iEndedIter, iParetoCurCount);
    }
    #endregion

    #region ------------------------------- BeforeBreakCalculation -------------------
    public event nmThreadCore.nmCoreEventHandler_BeforeBreakCalculation BeforeBreakCalculation;

    /// <summary>
    /// Returns false when there are no subscribers. Otherwise it returns the value the handler left
    /// in its last argument.
    /// </summary>
    protected bool RaiseBeforeBreakCalculation(object sender, bool bSilent)
    {
      AddToLog("MainCore: RaiseBeforeBreakCalculation");
      bool retVal = false;
      if (BeforeBreakCalculation != null)
      {
        object[] outArgs;
        nmShared.MTDelegate.Invoke(BeforeBreakCalculation, out outArgs, new object[] {sender, bSilent, retVal});
        // The handler's result is read from the last element of the returned argument array.
        retVal = (bool) outArgs[outArgs.Length - 1];
      }
      return retVal;
    }

    protected bool RaiseBeforeBreakCalculation(bool bSilent)
    {
      return RaiseBeforeBreakCalculation(this, bSilent);
    }
    #endregion

    #region ------------------------------- AfterBreakCalculation -------------------
    /// <summary>
    /// Делегат для события "после прерывания расчета          ".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="bSilent">Код режима выполнения: true - расчет прерван пользователем; false - нет.</param>
    public event nmThreadCore.nmCoreEventHandler_AfterBreakCalculation AfterBreakCalculation;

    /// <summary>
    /// Вызвать событие N после полного достижения < "после прерывания расчета          ". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="bSilent">Код режима выполнения: true - расчет прерван пользователем; false - нет.</param>
    protected void RaiseAfterBreakCalculation(object sender, bool bSilent)
    {
      AddToLog("MainCore: RaiseAfterBreakCalculation");
      if (AfterBreakCalculation != null)
      {
        nmShared.MTDelegate.Invoke(AfterBreakCalculation, new object[] { sender, bSilent });
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "после прерывания расчета          ". >
    /// </summary>
    /// <param name="bSilent">Код режима выполнения: true - расчет прерван пользователем; false - нет.</param>
    protected void RaiseAfterBreakCalculation(bool bSilent)
    {
      RaiseAfterBreakCalculation(this, bSilent);
    }
    #endregion

    #region ------------------------------- Finished -------------------
    /// <summary>
    /// Делегат для события "Синхронизировать события с основным потоком   ".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    public event nmThreadCore.nmCoreEventHandler_Finished Finished;

    /// <summary>
    /// Вызвать событие N после полного достижения < "Синхронизировать события с основным потоком   ". >
    /// </summary>
    protected void RaiseFinished()
    {
      AddToLog("MainCore: Finished");
      if (Finished != null)
      {
        nmShared.MTDelegate.Invoke(Finished, new object[] { this });
      }
    }
    #endregion

    #region ------------------------------- OnContinueCalculation -------------------
    /// <summary>
    /// Делегат для события "после необычной остановки расчета планируется его продолжить позднее с той же точки   ".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    public event nmThreadCore.nmCoreEventHandler_OnContinueCalculation OnContinueCalculation;

    /// <summary>
    /// Вызвать событие N после полного достижения < "после необычной остановки расчета планируется его продолжить позднее с той же точки   ". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    protected void RaiseOnContinueCalculation(object sender)
    {
      AddToLog("MainCore: before RaiseOnContinueCalculation");
      if (OnContinueCalculation != null)
      {
        nmShared.MTDelegate.Invoke(OnContinueCalculation, new object[] { sender });
      }
      AddToLog("MainCore: after RaiseOnContinueCalculation");
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "после необычной остановки расчета планируется его продолжить позднее с той же точки  ">
    /// </summary>
    protected void RaiseOnContinueCalculation()
    {
      RaiseOnContinueCalculation(this);
    }
    #endregion

    #region ------------------------------- OnTerminateAllModels -------------------
    /// <summary>
    /// Делегат для события "после планового завершения расчета    ".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="reason">Причина завершения работы моделей.</param>
    public event nmThreadCore.nmCoreEventHandler_OnTerminateAllModels OnTerminateAllModels;

    /// <summary>
    /// Вызвать событие N после полного достижения < "после планового завершения расчета    ". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="reason">Причина завершения работы моделей.</param>
    protected void RaiseOnTerminateAllModels(object sender, nmThreadCore.TerminateAllModelsReasons reason)
    {
      AddToLog("MainCore: before RaiseOnTerminateAllModels, " + reason.ToString());
      if (OnTerminateAllModels != null)
      {
          nmShared.MTDelegate.Invoke(OnTerminateAllModels, new object[] { sender, reason });
      }
      AddToLog("MainCore: after RaiseOnTerminateAllModels");
    }
    #endregion

    #region ------------------------------- OnTaskProtocolUpdate -------------------
    /// <summary>
    /// Делегат для события "обновлен протокол расчета задачи".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    public event nmThreadCore.nmCoreEventHandler_OnTaskProtocolUpdate OnTaskProtocolUpdate;

    /// <summary>
    /// Вызвать событие N после полного достижения < "обновлен протокол расчета задачи". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    protected void RaiseOnTaskProtocolUpdate(object sender)
    {
      if (OnTaskProtocolUpdate != null)
      {
        nmShared.MTDelegate.Invoke(OnTaskProtocolUpdate, new object[] { sender });
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "обновлен протокол расчета задачи". >
    /// </summary>
    protected void RaiseOnTaskProtocolUpdate()
    {
      RaiseOnTaskProtocolUpdate(this);
    }
    #endregion

    #region ------------------------------- BeforeRunModels -------------------
    /// <summary>
    /// Делегат для события "вызывается всякий раз перед запуском ЕДИНИЧНОЙ рачетной модели (остальные процессы ждут выполнения)".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="Cancel">Параметр может быть установлен в True обработчиком события для запрета               запуска точки->расчета.</param>
    /// <param name="iCalcType">Тип расчета.</param>
    /// <param name="iCallNum">Внутренний счетчик количества вызовов для расчетных моделей.</param>
    /// <param name="poi">Возвращаемая оптимизатором точка.</param>
    public event nmThreadCore.nmCoreEventHandler_BeforeRunModels BeforeRunModels;

    /// <summary>
    /// Вызвать событие N после полного достижения < "вызывается всякий раз перед запуском ЕДИНИЧНОЙ рачетной модели (остальные процессы ждут выполнения)". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iCallNum">Внутренний счетчик количества вызовов для расчетных моделей.</param>
    protected bool RaiseBeforeRunModels(object sender, int iCallNum)
    {
      // A sender that is not nmCoreCls must be an nmThreadCoreCls, or this cast throws before
      // anything is logged.
      var senderString = sender is nmCoreCls ? "MainCore" : "ThreadCore[" + ((nmThreadCore.nmThreadCoreCls)sender).CoreNumber + "]";
      AddToLog(string.Format("MainCore: RaiseBeforeRunModels (sender: {0}, callNum = {1})", senderString, iCallNum));
      bool bCancel = false;
      if (BeforeRunModels != null)
      {
        // A stopped dispatcher cancels the model run. It is checked before and again after taking
        // the lock, because it can stop while this thread waits on the lock.
        if (_dispatcher.Stopped)
        {
          AddToLog("IGNORED (_dispatcher.Stopped). RaiseBeforeRunModels before lock.");
          return true;
        }
        lock (_dispatcher_OnMessage_Locker)
        {
          if (_dispatcher.Stopped)
          {
            AddToLog("IGNORED (_dispatcher.Stopped). RaiseBeforeRunModels after lock.");
            return true;
          }
          object[] outArgs = null;
          try
          {
            // The cancel flag is the last argument. The handler's choice is read back from the
            // returned arguments.
            nmShared.MTDelegate.Invoke(BeforeRunModels, out outArgs,
              new object[] { sender, CalcType, iCallNum, OptimizerRetPointCount, bCancel });
            bCancel = (bool)outArgs[outArgs.Length - 1];          
          }
          catch(Exception)
          {
            // A failing handler cancels the run instead of letting it proceed.
            bCancel = true;          
          }
        }
      }
      // With no subscribers, bCancel stays false and the model runs.
      AddToLog(string.Format("MainCore: RaiseBeforeRunModels end: {0}", bCancel));      
      return bCancel;
    }

    /// <summary>
    /// Вызвать событие N после полного достижения <"вызывается всякий раз перед запуском ЕДИНИЧНОЙ рачетной модели (остальные процессы ждут выполнения)". >
    /// </summary>
    /// <param name="iCallNum">Внутренний счетчик количества вызовов для расчетных моделей.</param>
    protected bool RaiseBeforeRunModels(int iCallNum)
    {
      return RaiseBeforeRunModels(this, iCallNum);
    }
    #endregion

    #region ------------------------------- AfterRunModels -------------------
    /// <summary>
    /// Делегат для события "вызывается всякий раз после запуска ЕДИНИЧНОЙ расчетной модели (остальные процессы ждут выполнения)".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    public event nmThreadCore.nmCoreEventHandler_AfterRunModels AfterRunModels;

    /// <summary>
    /// Вызвать событие N после полного достижения < "вызывается всякий раз после запуска ЕДИНИЧНОЙ расчетной модели (остальные процессы ждут выполнения)". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    protected void RaiseAfterRunModels(object sender)
    {
      AddToLog("MainCore: RaiseAfterRunModels");

      // If the GUI protocol load does not unlock, AfterRunModels is not raised for this run.
      if (!WaitGuiCalcProtocolLoadUnlock())
      {
        return;
      }
      AddToLog("MainCore: RaiseAfterRunModels2");
      if (AfterRunModels != null)
      {
        nmShared.MTDelegate.Invoke(AfterRunModels, new object[] { sender });
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "вызывается всякий раз после запуска ЕДИНИЧНОЙ расчетной модели (остальные процессы ждут выполнения)" >
    /// </summary>
    protected void RaiseAfterRunModels()
    {
      RaiseAfterRunModels(this);
    }
    #endregion

    #region ------------------------------- RecommendedPointsUpdate -------------------
    /// <summary>
    /// Делегат для события "расчет получил рекомендованные точки для расчета".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="points">Массив координат рекомендованных точек.</param>
    public event nmThreadCore.nmCoreEventHandler_RecommendedPointsUpdate RecommendedPointsUpdate;

    /// <summary>
    /// Вызвать событие N после полного достижения < "расчет получил рекомендованные точки для расчета". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="points">Массив координат рекомендованных точек.</param>
    protected void RaiseRecommendedPointsUpdate(object sender, nmProjInfo.nmProtocolPoint[] points)
    {
      AddToLog("MainCore: RaiseRecommendedPointsUpdate");
      if (RecommendedPointsUpdate != null)
      {
        nmShared.MTDelegate.Invoke(RecommendedPointsUpdate, new object[] { sender, points });
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "расчет получил рекомендованные точки для расчета". >
    /// </summary>
    /// <param name="points">Массив координат рекомендованных точек.</param>
    protected void RaiseRecommendedPointsUpdate(nmProjInfo.nmProtocolPoint[] points)
    {
      RaiseRecommendedPointsUpdate(this, points);
    }
    #endregion

    #region ------------------------------- ConfirmAbnormalPoint -------------------
    /// <summary>
    /// Делегат for sosoDisp.ConfirmAbnormalPoint.
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="ci">Описывает произошедшую ошибку.</param>
    /// <remarks>При необходимости, реализовать в последующем обработку ошибок, описанных в свойстве ci.text</remarks>
    public event nmThreadCore.nmCoreEventHandler_ConfirmAbnormalPoint ConfirmAbnormalPoint;

    /// <summary>
    /// RaiseConfirmAbnormalPoint for sosoDisp.ConfirmAbnormalPoint.
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="ci">Описывает произошедшую ошибку.</param>
    /// <remarks>При необходимости, реализовать в последующем обработку ошибок, описанных в свойстве ci.text</remarks>
    protected nmThreadCore.ConfirmAbnormalPointRetVals RaiseConfirmAbnormalPoint(object sender, ref nmProjInfo.nmCrashInfo ci, string ip, int elapsedSeconds)
    {


      AddToLog("MainCore: RaiseConfirmAbnormalPoint");
      if (ConfirmAbnormalPoint != null)
      {
        object[] outArgs;
        // The handler may change the crash info. The updated value at argument index 1 is copied
        // back to the caller.
        var out1 = (nmThreadCore.ConfirmAbnormalPointRetVals)nmShared.MTDelegate.Invoke(ConfirmAbnormalPoint, out outArgs, new object[] { sender, ci, ip, elapsedSeconds});
        ci = (nmProjInfo.nmCrashInfo)outArgs[1];

        return out1;
      }
      // With no subscriber, the point is treated as a crashed calculation point.
      return nmThreadCore.ConfirmAbnormalPointRetVals.Yes;
    }
    #endregion

    #region ------------------------------- OnInitModel -------------------
    /// <summary>
    /// Делегат для события "Выполняется перед загрузкой модели и пересылкой исходных данных модели (остальные процессы могут выполняться)".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iModelID">Идентификатор загружаемой модели</param>
    /// <param name="additionalInfo">Доп. инфонмация, в настоящее время может иметь следующее значение: PreInitModelInfo основного потока</param>
    public event nmThreadCore.nmCoreEventHandler_OnInitModel OnInitModel;

    /// <summary>
    /// Вызвать событие N после полного достижения < "Выполняется перед загрузкой модели и пересылкой исходных данных модели (остальные процессы могут выполняться)". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iModelID">Идентификатор загружаемой модели</param>
    /// <param name="additionalInfo">Доп. инфонмация, в настоящее время может иметь следующее значение: PreInitModelInfo основного потока</param>
    protected void RaiseOnInitModel(object sender, int iModelID, object additionalInfo)
    {
      AddToLog("MainCore: RaiseOnInitModel");
      if (nmShared.iosoExternalManagement.Started)
      {
        // The model ID indexes Models after a cast to uint. A negative ID wraps to a large index.
        nmShared.iosoExternalManagement.EventAppend_ModelStarted(m_ProjInfo.Models[(uint)iModelID].Name);
      }
      if (OnInitModel != null)
      {
        nmShared.MTDelegate.Invoke(OnInitModel, new object[] { sender, iModelID, additionalInfo });
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "Выполняется перед загрузкой модели и пересылкой исходных данных модели (остальные процессы могут выполняться)". >
    /// </summary>
    /// <param name="iModelID">Идентификатор загружаемой модели</param>
    /// <param name="additionalInfo">Доп. инфонмация, в настоящее время может иметь следующее значение: PreInitModelInfo основного потока</param>
    protected void RaiseOnInitModel(int iModelID, object additionalInfo)
    {
      RaiseOnInitModel(this, iModelID, additionalInfo);
    }

    #region ------------------------------- OnRunModel -------------------
    /// <summary>
    /// Делегат для события "Модель поставлена в расчетную очередь и ожидает непосредственного вычисления (остальные процессы могут выполняться)".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iModelID">Идентификатор загружаемой модели</param>
    /// <param name="additionalInfo">Доп. инфонмация, в настоящее время может иметь следующее значение: PreInitModelInfo основного потока</param>
    public event nmThreadCore.nmCoreEventHandler_OnRunModel OnRunModel;

    /// <summary>
    /// Вызвать событие N после полного достижения < "Модель поставлена в расчетную очередь и ожидает непосредственного вычисления (остальные процессы могут выполняться)". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iModelID">Идентификатор загружаемой модели</param>
    /// <param name="additionalInfo">Доп. инфонмация, в настоящее время может иметь следующее значение: PreInitModelInfo основного потока</param>
    protected void RaiseOnRunModel(object sender, int iModelID, object additionalInfo)
    {
      AddToLog("MainCore: RaiseOnRunModel");
      if (OnRunModel != null)
      {
        nmShared.MTDelegate.Invoke(OnRunModel, new object[] { sender, iModelID, additionalInfo });
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "Модель поставлена в расчетную очередь и ожидает непосредственного вычисления (остальные процессы могут выполняться)". >
    /// </summary>
    /// <param name="iModelID">Идентификатор загружаемой модели</param>
    /// <param name="additionalInfo">Доп. инфонмация, в настоящее время может иметь следующее значение: PreInitModelInfo основного потока</param>
    protected void RaiseOnRunModel(int iModelID, object additionalInfo)
    {
      RaiseOnRunModel(this, iModelID, additionalInfo);
    }
    #endregion ------------------------------- OnRunModel -------------------
    #region ------------------------------- OnCalcModel -------------------
    /// <summary>
    /// Делегат для события "Модель успешно вычислила текущую точку".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iModelID">Идентификатор загруженной и отработавшей модели.</param>
    public event nmThreadCore.nmCoreEventHandler_OnCalcModel OnCalcModel;

    /// <summary>
    /// Вызвать событие N после полного достижения < "Модель успешно вычислила текущую точку". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    /// <param name="iModelID">Идентификатор загруженной и отработавшей модели.</param>
    protected void RaiseOnCalcModel(object sender, int iModelID)
    {
      AddToLog("MainCore: RaiseOnCalcModel");
      if (nmShared.iosoExternalManagement.Started)
      {
        nmShared.iosoExternalManagement.EventAppend_ModelFinished(m_ProjInfo.Models[(uint)iModelID].Name);
      }
      if (OnCalcModel != null)
      {
        nmShared.MTDelegate.Invoke(OnCalcModel, new object[] { sender, iModelID });
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "Модель успешно вычислила текущую точку". >
    /// </summary>
    /// <param name="iModelID">Идентификатор загруженной и отработавшей модели.</param>
    protected void RaiseOnCalcModel(int iModelID)
    {
      RaiseOnCalcModel(this, iModelID);
    }
    #endregion
    #endregion
    #region ------------------------------- OnNetworkErrorBreak -------------------
    public event nmThreadCore.nmCoreEventHandler_OnNetworkErrorBreak OnNetworkErrorBreak;

    protected void RaiseOnNetworkErrorBreak(object sender, int iModelID, int iErrCode, string sErrStr)
    {
      AddToLog("MainCore: RaiseOnNetworkErrorBreak");

      if (nmShared.iosoExternalManagement.Started)
      {
        // A network error break is reported to external management as a finished model, just like
        // a normal calculation end.
        nmShared.iosoExternalManagement.EventAppend_ModelFinished(m_ProjInfo.Models[(uint)iModelID].Name);
      }

      if (OnNetworkErrorBreak != null)
      {
        nmShared.MTDelegate.Invoke(OnNetworkErrorBreak, new object[] { sender, iModelID, iErrCode, sErrStr });
      }
    }

    protected void RaiseOnNetworkErrorBreak(int iModelID, int iErrCode, string sErrStr)
    {
      RaiseOnNetworkErrorBreak(this, iModelID, iErrCode, sErrStr);
    }
    #endregion
    #region ------------------------------- BeforeParamCalculation -------------------
    /// <summary>
    /// Делегат для события "Срабатывает перед запуском расчета параметров для других моделей".
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    public event nmThreadCore.nmCoreEventHandler_BeforeParamCalculation BeforeParamCalculation;

    /// <summary>
    /// Вызвать событие N после полного достижения < "Срабатывает перед запуском расчета параметров для других моделей". >
    /// </summary>
    /// <param name="sender">Объект, возбудивший событие.</param>
    protected void RaiseBeforeParamCalculation(object sender)
    {
      AddToLog("MainCore: RaiseBeforeParamCalculation");
      if (BeforeParamCalculation != null)
      {
        nmShared.MTDelegate.Invoke(BeforeParamCalculation, new object[] { sender });
      }
    }

    /// <summary>
    /// Вызвать событие N после полного достижения < "Срабатывает перед запуском расчета параметров для других моделей". >
    /// </summary>
    protected void RaiseBeforeParamCalculation()
    {
      RaiseBeforeParamCalculation(this);
    }
    #endregion
    #region ------------------------------- OnParamProtocolUpdate -------------------
    /// <summary>
    /// Делегат для события "рассчитана точка для параметрических расчетов"
    /// </summary>
    public event nmThreadCore.nmCoreEventHandler_OnParamProtocolUpdate OnParamProtocolUpdate;
    #endregion
    #endregion ============================================================================
  }
}
