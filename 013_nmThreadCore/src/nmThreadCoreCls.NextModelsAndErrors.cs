/*
 * Runs the models of one calculation point for a worker core, steps loop models, and handles
 * model-side dialogs and network errors. RunNextModels repeats RunNextModelsInternal passes, each
 * of which scans the project's models in order and starts every one that is waiting and has all
 * its inputs; loop models are passed to DoLoop, and the others connect to a model server, are
 * recorded in _info and are run or marked from cache. The shared flags (_bStopCalcFlag,
 * isCalcIterEnd, m_bTermAfterCalcEnd, m_bDialogRunning, m_bOnNtwrlErrRuning) and m_pmBraker decide
 * when passes stop and when waiting code may go on. Dialogs and message boxes take
 * objLock_DialogRunning and lock m_pmBraker while they are shown. OnNtwrlErrInternal sorts network
 * error codes into three outcomes: an abnormal-point dialog, a freed connection so the run goes
 * on, or the end of the iteration with an abort.
 */
using iosoLog;
using nmMUI;
using nmNetworkTools;
using nmOptimizerLib;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

namespace nmThreadCore
{
  public partial class nmThreadCoreCls
	{
    /// <summary>
    /// Rebuilds the task inputs for the next loop iteration, and does this only for nmCalcType.Task
    /// (any other type returns 0 at once). The first pass writes the current iterator value into
    /// the Formula of each independent input that is a loop's iterator. The second pass recomputes
    /// every independent input not driven by a loop in loopModels and collects the new values. It
    /// returns -1 after showing the error if a formula fails, and 0 otherwise. It relies on
    /// protocolPoint.InParams sharing its indexes with selectedTask.InParams.
    /// </summary>
    private int DoLoop_RecalcDependends(Dictionary<uint, nmModelInfo> loopModels)
    {
      if (CalcType != nmCalcType.Task)
        return 0;
      // Both out flags from filling the protocol point are discarded; only the point's input
      // values are used below.
      nmProtocolPoint protocolPoint = m_ProjInfo.ProtocolFillFromTmpProjInfo(out bool _, out bool _);
      nmParamValueCln valueCln = new nmParamValueCln();
      nmTaskInfo selectedTask = m_ProjInfo.Tasks.SelectedTask;
      for (int index = 0; index < selectedTask.InParams.Count; ++index)
      {
        nmInTaskParamInfo inParam = selectedTask.InParams.Item(index);
        if (inParam.Type == nmInTaskParamType.Independent)
        {
          nmModelInfo nmModelInfo = m_ProjInfo.IdToModel(m_ProjInfo.IdToFileParam(inParam.RefID).ID);
          // Only an input whose owning model is a Loop and whose RefID is that loop's iterator
          // parameter gets a new formula. The (int)(double) cast truncates, so a stored 3.0
          // becomes the formula "3" and 2.7 would become "2".
          if (nmModelTypeGuides.Loop == nmModelInfo.ModelTypeGuid && nmModelInfo.LoopIteratorParam.ID == inParam.RefID)
            inParam.Formula = ((int)(double)((object[])protocolPoint.InParams)[index]).ToString();
        }
      }
      for (int index = 0; index < selectedTask.InParams.Count; ++index)
      {
        nmInTaskParamInfo inParam = selectedTask.InParams.Item(index);
        if (inParam.Type == nmInTaskParamType.Independent)
        {
          // flag marks inputs fed by some loop in loopModels, either as iterator or as a
          // back-transfer target. These are skipped so the recalculation does not overwrite the
          // values the loop has just set.
          bool flag = false;
          foreach (KeyValuePair<uint, nmModelInfo> loopModel in loopModels)
          {
            nmModelInfo nmModelInfo = loopModel.Value;
            if (nmModelTypeGuides.Loop == nmModelInfo.ModelTypeGuid && (nmModelInfo.LoopBackTransferParams.ContainsValue(inParam.RefID) || nmModelInfo.LoopIteratorParam.ID == inParam.RefID))
            {
              flag = true;
              break;
            }
          }
          if (!flag)
          {
            nmFileParamInfo inFile = m_ProjInfo.IdToFileParam(inParam.RefID);
            string sErr;
            // After FillDependentInParam succeeds, the value stored for this input is read from
            // protocolPoint.InParams at the same index.
            if (!m_ProjInfo.FillDependentInParam(inFile, selectedTask, protocolPoint, index, out sErr))
            {
              ShowMessageBoxErr(sErr, nmMUISupport.csParamFormulaCalcErrCaption);
              return -1;
            }
            valueCln.Add(new nmParamValue(inFile.ID, new nmVariant((double)((object[])protocolPoint.InParams)[index])));
          }
        }
      }
      // All recalculated values are written to the temporary project in one call once both passes
      // are done.
      m_ProjInfo.TmpProjInfoInParamsSetRange(valueCln, -1);
      return 0;
    }
    /// <summary>
    /// Prepares the next iteration of a loop in this order: clear outputs, run DoLoop_Back,
    /// recalculate the dependent inputs, then fill the loop's transfer parameters. The first
    /// nonzero result from any step is returned and the rest is skipped. On success every model in
    /// loopModels goes back to None.
    /// </summary>
    private int DoLoop_Next(nmModelInfo loopElem, Dictionary<uint, nmModelInfo> loopModels)
    {
      this.DoLoop_ClearOutputs(loopModels);
      int num = this.DoLoop_Back(loopElem);
      if (num != 0)
        return num;
      int recalcDependends = this.DoLoop_RecalcDependends(loopModels);
      if (recalcDependends != 0)
        return recalcDependends;
      // LoopModels is used as the lock object here and in DoLoop_Exit, so filling transfers does
      // not overlap with another reader of that collection.
      lock (loopElem.LoopModels)
        this.m_ProjInfo.ModelTransferParamsFill(loopElem, this._callIndex);
      // Setting the state to None makes these models candidates again, because
      // RunNextModelsInternal only starts models in None or Cached state.
      foreach (KeyValuePair<uint, nmModelInfo> loopModel in loopModels)
      {
        this.AddToLog("Model " + loopModel.Key.ToString() + " None, " + this.CoreName, false);
        loopModel.Value.CalculationState = iosoModelCalculationState.None;
      }
      return 0;
    }
    /// <summary>
    /// Ends a loop. It stores iteratorValue in the loop condition parameter, fills the project
    /// transfer parameters and marks the full-copy files. It then sets the loop to Finished and
    /// calls m_nClnt_AfterCalcModel with the loop ID and a null sender, as if a model had finished.
    /// It always returns 0.
    /// </summary>
    private int DoLoop_Exit(nmModelInfo loopElem, int iteratorValue)
    {
      this.m_ProjInfo.TmpProjInfoParamSetValue(loopElem.LoopConditionParam.ID, (double)iteratorValue, this._callIndex, false);
      this.m_ProjInfo.ProjTransferParamsFill(loopElem.ID, this._callIndex);
      // If FindDownLevelLoopForThisModel finds a loop, the set holds that loop's ID plus all its
      // models. Otherwise the set stays null and null is what the files below receive.
      nmModelInfo nmModelInfo1 = this.m_ProjInfo.FindDownLevelLoopForThisModel(loopElem.ID);
      HashSet<uint> hashSetUint = (HashSet<uint>) null;
      if (nmModelInfo1 != null)
      {
        hashSetUint = new HashSet<uint>();
        hashSetUint.Add(nmModelInfo1.ID);
        lock (nmModelInfo1.LoopModels)
        {
          foreach (uint loopModel in nmModelInfo1.LoopModels)
            hashSetUint.Add(loopModel);
        }
      }
      List<nmModelInfo> nmModelInfoList = new List<nmModelInfo>();
      nmModelInfoList.Add(loopElem);
      lock (loopElem.LoopModels)
      {
        foreach (uint loopModel in loopElem.LoopModels)
          nmModelInfoList.Add(this.m_ProjInfo.Models[loopModel]);
      }
      // The same HashSet instance is assigned to every bCopyFullFile input and output file of the
      // loop and of each model in it; files without that flag are left unchanged.
      foreach (nmModelInfo nmModelInfo2 in nmModelInfoList)
      {
        foreach (nmDataFileInfo inFile in nmModelInfo2.InFiles)
        {
          if (inFile.bCopyFullFile)
            inFile.FileLoadedForModels = hashSetUint;
        }
        foreach (nmDataFileInfo outFile in nmModelInfo2.OutFiles)
        {
          if (outFile.bCopyFullFile)
            outFile.FileLoadedForModels = hashSetUint;
        }
      }
      this.AddToLog("Model " + loopElem.ID.ToString() + " Finished 5, " + this.CoreName, false);
      loopElem.CalculationState = iosoModelCalculationState.Finished;
      this.m_nClnt_AfterCalcModel((object) null, (int) loopElem.ID);
      return 0;
    }
    /// <summary>
    /// Does one pass over all models. It returns true when the caller may run another pass (the
    /// point is done, the iteration was ended, or nothing more could start). It returns false when
    /// the run must stop: a loop, connect or run failure, a refused retry, or an exception.
    /// </summary>
    protected bool RunNextModelsInternal()
    {
      if (this.isCalcIterEnd)
      {
        this.AddToLog("RunNextModels - запуск моделей отменен, поскольку итерация прервана (m_bIsCalcIterEnd == true)", false);
        return true;
      }
      try
      {
        this.CreateEngines();
        // count is taken once, so the pass covers the models present when it began.
        for (int count = this.m_ProjInfo.Models.Count, modelIndex = 0; modelIndex < count; modelIndex++)
        {
          if (this.isCalcIterEnd)
          {
            this.AddToLog("RunNextModels - цикл запуска моделей прерван, поскольку итерация прервана (m_bIsCalcIterEnd == true)", false);
            return true;
          }
          nmModelInfo model = this.m_ProjInfo.Models[modelIndex];
          // A model is started only if it has not yet been started (None) or can be served from
          // cache (Cached), and ModelAllInParamsPresent agrees that its inputs are ready.
          if ((model.CalculationState == iosoModelCalculationState.None || iosoModelCalculationState.Cached == model.CalculationState) && this.ModelAllInParamsPresent(model.ID))
          {
            if (nmModelTypeGuides.Loop == model.ModelTypeGuid)
            {
              // DoLoop's result picks the branch: above 0 ends the pass with true, 0 goes on to
              // the next model, and below 0 logs (with an assert unless the core is terminating),
              // shows an error, aborts and returns false.
              int loopRet = this.DoLoop(model);
              if (loopRet > 0)
                return true;
              if (loopRet >= 0)
                continue;
              this.AddToLogAssertIf(string.Format("ERROR! Loop ret < 0 ({0}, {1})", (object) this.CoreName, (object) model.Name), !this.IsTerminatedState);
              this.ShowMessageBoxErr(string.Format(nmMUISupport.cs_nmThreadCore_DoLoop_Failed_Msg, (object) model.Name, (object) this.CoreName));
              this.m_pmBraker.AbortImmediately();
              return false;
            }
            // A model with no output files is skipped and keeps its state, so each later pass
            // skips it again.
            if (model.OutFiles.Count == 0)
            {
              this.AddToLog(string.Format("RunNextModels: модель '{0}' (id = {1}) не будет запущена, поскольку не имеет выходных параметров и выходных файлов, являющихся трансферами для других моделей.", (object) model.Name, (object) model.ID), false);
              continue;
            }
            double[] modelToRun = this.CollectInParamsToRunModel(model);
            // A non-null match means an earlier result for the same inputs is reused. Both
            // ConnectToModelServer and RunModel are told this, so the run only simulates a launch.
            nmThreadCoreCls.iosoMatchingResultCalcPoint resultCalcPoint = this.GetMatchingPrevModelResultCalcPoint(model, modelToRun);
            if (resultCalcPoint == null)
              this.AddToLog("RunNextModels. Запуск модели на расчет, id:" + model.ID.ToString() + ", name: " + model.Name, false);
            else
              this.AddToLog("RunNextModels. Повторное использование результатов расчета модели (имитация запуска), id:" + model.ID.ToString() + ", name: " + model.Name, false);
            // Connect retry loop: num starts at -1 so there is at least one attempt, and it ends
            // when a connect returns 0. index only counts failures and never goes below 0, so the
            // loop ends only through success or a return. For example, one failure with Yes from
            // the user makes index 1 and tries again; the next success sets num to 0 and leaves
            // the loop.
            int num = -1;
            int index = 0;
            while (num != 0 && index >= 0)
            {
              num = this.ConnectToModelServer(model, resultCalcPoint != null);
              if (num > 0)
                return true;
              if (num < 0)
              {
                this.AddToLog(string.Format("ERROR! ConnectToModelServer ret < 0 ({0}, {1})", (object) this.CoreName, (object) model.Name), false);
                Thread.Sleep(100);
                // Any answer except Yes aborts at once, sets the stop flag, terminate-after-calc
                // and iteration-end flags, and makes the pass return false.
                if (DialogResult.Yes != this.ShowMessageBox(string.Format(nmMUISupport.cs_nmThreadCore_ConnectToModel_Failed_Question, (object) model.Name, (object) this.CoreName, (object) model.connectionSettingsUID), nmMUISupport.cs_nmThreadCore_ConnectToModel_Failed_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                {
                  this.m_pmBraker.AbortImmediately();
                  this._bStopCalcFlag = this.m_bTermAfterCalcEnd = this.isCalcIterEnd = true;
                  return false;
                }
                // For a local connection the local calculation service is started again and given
                // 3 seconds before the next attempt.
                if (lornetroConnectionInfoHelper.IsLocalConnection(this.m_ProjInfo.Connections[model.connectionSettingsUID]))
                {
                  this.AddToLog("RunNextModels: ЗАПЛАТКА! Реактивация локального агента после неудачной попытки соединения, модель id:" + model.ID.ToString(), false);
                  nmCalcService.Start();
                  Thread.Sleep(3000);
                  this.AddToLog("RunNextModels: После заплатки, модель id:" + model.ID.ToString(), false);
                }
                ++index;
              }
            }
            // The model's entry in _info.Models is added, or replaced if one already exists under
            // this ID, while _info is locked.
            lock (_info)
            {
              var mdl = new nmProtocolPoint.AditionalInfo.Model(model, new DateTime().NowUTC());
              if (_info.Models.ContainsKey(model.ID))
              {
                AddToLog($"WARNING! RunNextModelInternal._info.Models.Add. Похоже, уже добавили раньше (преждевременно) или не удалили: id = {model.ID}, модель: '{model.Name}'. Реинициализировать.");
                _info.Models[model.ID] = mdl;
              }
              else
              {
                _info.Models.Add(model.ID, mdl);
              }
            }
            // A cached model only moves to Started and is not run. A model that is not cached
            // records its start ticks, runs, and then has the current call saved to the cache.
            if (iosoModelCalculationState.Cached == model.CalculationState)
            {
              this.AddToLog("Model " + model.ID.ToString() + " cached. skip model run. Core: " + this.CoreName + ". Connection: " + model.connectionSettingsUID, false);
              model.CalculationState = iosoModelCalculationState.Started;
            }
            else
            {
              this.AddToLog("Model " + model.ID.ToString() + " Model run. Core: " + this.CoreName + ". Connection: " + model.connectionSettingsUID, false);
              model.CalculationState = iosoModelCalculationState.Started;
              // ModelAbnormalElapsedSeconds later asserts that this tracker has become negative
              // and reads its negation as the elapsed ticks.
              model.TimeTicksTracker = DateTime.Now.Ticks;
              int runRet = this.RunModel(model, modelToRun, resultCalcPoint);
              if (runRet > 0)
                return true;
              if (runRet < 0)
              {
                this.AddToLogAssertIf(string.Format("ERROR! RunModel ret < 0 ({0}, {1})", (object) this.CoreName, (object) model.Name), !this.IsTerminatedState);
                this.m_pmBraker.AbortImmediately();
                return false;
              }
              if (!iosoCache.SaveCurrentCall(this.m_ProjInfo, this.CoreNumber, this._callIndex, this.m_Log))
              {
                this.AddToLogAssertIf("RunNextModelsInternal. SaveCurrentCall. Cache saving error", true);
                // A failed cache save throws, so it ends up in the catch below and is handled like
                // any other run error.
                throw new Exception("Cache saving error");
              }
            }
          }
        }
        // After a full pass, a finished point ends the iteration and returns true. Otherwise the
        // pass falls through to return true, and RunNextModels scans again after a short wait.
        if (!this.isCalcIterEnd && this.isCurrentCallFinished())
        {
          this.AddToLog("AfterCalcModel: Расчет точки завершен 2", false);
          this.isCalcIterEnd = true;
          nmThreadHlpr.GCCollect();
          return true;
        }
      }
      catch (Exception ex)
      {
        this.AddToLog("RunNextModelsInternal.", ex, true);
        // m_bExceptNotCorrect is a one-shot flag: it is cleared here and the iteration ends
        // quietly with false, with no dialog.
        if (this.m_bExceptNotCorrect)
        {
          this.m_bExceptNotCorrect = false;
          this.isCalcIterEnd = true;
          this.AddToLog("m_bExceptNotCorrect", false);
          return false;
        }
        // The exception's Code picks the reaction. Any nonzero code adds a model/file prefix to
        // the text, so code -1 always gets it. Code -1 goes to the abnormal-point dialog. Every
        // other code shows an error with the stack trace and aborts.
        nmException calcException = new nmException(ex);
        string str = (string) null;
        if (calcException.Code != 0)
          str = string.Format(nmMUISupport.csModelErrMessagePrefix, (object) calcException.ModelName, (object) calcException.FileName);
        if (calcException.CaptionText == "")
          calcException.CaptionText = nmMUISupport.nmMainCtlGenErrCaption;
        if (calcException.Code == -1)
        {
          str += ex.Message;
          this.DialogConfirmAbnormalPoint(calcException.Code, calcException.CaptionText, str, calcException.ModelName, calcException.FileName, calcException.ParamName, calcException.RefPoint, (string) null);
        }
        else
        {
          str = nmMUISupport.nmMainCtlRunModelErr + ex.Message.ToString() + " stack: " + ex.StackTrace;
          this.ShowMessageBoxErr(str, nmMUISupport.nmMainCtlRunModelErrCaption);
          this.m_pmBraker.AbortImmediately();
        }
        this.AddToLog(str, ex, true);
        return false;
      }
      return true;
    }
    /// <summary>
    /// Waits until no server-timeout dialog is pending, then runs passes 100 ms apart while the
    /// last pass returned true and running is still allowed. It returns the last pass result, or
    /// true if no pass ran.
    /// </summary>
    protected bool RunNextModels()
    {
      this.AddToLog("RunNextModels: begin", false);
      bool flag = true;
      // m_ServerTimeoutWaiting is set by OnNtwrlErrServerTimeout and cleared by
      // ServerTimeoutDlgThreadFunc when its dialog ends.
      while (this.m_ServerTimeoutWaiting != null)
        nmThreadHlpr.WaitMSec(50, true);
      // false is passed so that a missing network client does not by itself stop the passes.
      while (flag && this.CheckRunModelEnabled("RunNextModels:", false))
      {
        flag = this.RunNextModelsInternal();
        nmThreadHlpr.WaitMSec(100, true);
      }
      this.AddToLog(string.Format("RunNextModels: end ({0})", (object) flag), false);
      return flag;
    }
    /// <summary>
    /// IgnoreCheckRunModelEnabled overrides every other condition. Otherwise every stop and abort
    /// flag must be clear, and when bCheckExistNetworkPart is true, m_nClnt must also exist.
    /// </summary>
    protected bool GetRunModelEnabled(bool bCheckExistNetworkPart)
    {
      return this.IgnoreCheckRunModelEnabled || !this._bStopCalcFlag && !this.isCalcIterEnd && !this.m_bIsTerm && !this.m_bTermAfterCalcEnd && !this.m_pmBraker.IsAbortImmediately && !this.m_bTerminateAllModelsRuning && (this.m_nClnt != null || !bCheckExistNetworkPart);
    }
    /// <summary>
    /// Waits for an open dialog and for network error handling to finish first, so any flags they
    /// change are seen before the decision is made.
    /// </summary>
    protected bool CheckRunModelEnabled(string sLog, bool bCheckExistNetworkPart)
    {
      this.WaitEndDialog();
      this.WaitEndNetworkErrorHandling();
      bool runModelEnabled = this.GetRunModelEnabled(bCheckExistNetworkPart);
      if (!runModelEnabled)
        this.AddToLog(sLog + " Выполнение прервано (!RunModelEnabled).", false);
      return runModelEnabled;
    }
    /// <summary>
    /// This overload also requires the network client to exist.
    /// </summary>
    protected bool CheckRunModelEnabled(string sLog)
    {
      return this.CheckRunModelEnabled(sLog, true);
    }
    /// <summary>
    /// By operator precedence the loop keeps waiting while no stop condition is set, or while a
    /// network-error handler, a dialog or a message box is still active. After that it waits for
    /// the user through m_pmBraker if the run was not stopped or aborted. Otherwise it releases
    /// every lock on m_pmBraker.
    /// </summary>
    protected void WaitCalc(long iTimeOut)
    {
      while (!this._bStopCalcFlag && !this.isCalcIterEnd && !this.m_pmBraker.IsAbortImmediately && !this.m_bTermAfterCalcEnd || this.m_bOnNtwrlErrRuning || this.m_bDialogRunning || nmMessageBox.IsShowing)
        nmThreadHlpr.WaitMSec(iTimeOut);
      if (!this._bStopCalcFlag && !this.m_pmBraker.IsAbortImmediately)
      {
        this.m_pmBraker.WaitUser();
      }
      else
      {
        // UnLock is repeated until Locked is false, so nested Lock calls are all released.
        while (this.m_pmBraker.Locked())
          this.m_pmBraker.UnLock();
      }
    }
    protected void WaitEndDialog()
    {
      while (this.m_bDialogRunning)
        nmThreadHlpr.WaitMSec(50, true);
    }
    protected void WaitEndNetworkErrorHandling()
    {
      while (this.m_bOnNtwrlErrRuning)
        nmThreadHlpr.WaitMSec(50, true);
    }
    /// <summary>
    /// Returns false, and the caller drops its action, as soon as CanWait fails while the
    /// GuiCalcProtocolLoad lock is still held. It returns true once the lock is free.
    /// </summary>
    protected bool WaitGuiCalcProtocolLoadUnlock()
    {
      while (this.m_ProjInfo.LockObject.IsLocked(nmProjInfoLockType.GuiCalcProtocolLoad))
      {
        if (!this.CanWait())
        {
          this.AddToLog("WaitGuiCalcProtocolLoadUnlock - ожидание прервано, отменить действие (CanWait == FALSE)", false);
          return false;
        }
        nmThreadHlpr.WaitMSec(50, true);
      }
      return true;
    }
    /// <summary>
    /// Uses the IP taken from the connection UID when the model has one, and the model's own IP
    /// otherwise.
    /// </summary>
    private string ModelAbnormalIP(nmModelInfo m)
    {
      return m.connectionSettingsUID != null ? lornetroTCPConnectionInfo.IpFromUID(m.connectionSettingsUID) : m.IP;
    }
    /// <summary>
    /// With an abnormal of code -13 the time comes from the model's Days/Hours/Minutes/Secunds
    /// fields; for example 0, 1, 2 and 3 give ((0*24+1)*60+2)*60+3 = 3723. Otherwise the negated
    /// TimeTicksTracker is read as a TimeSpan and rounded, so -30,000,000 ticks gives 3 seconds.
    /// </summary>
    private int ModelAbnormalElapsedSeconds(nmModelInfo m)
    {
      this.AddToLogAssertIf("ModelAbnormalElapsedSeconds. Не указана моодель.", m == null);
      this.AddToLogAssertIf("ModelAbnormalElapsedSeconds. Значение в трекере времени на момент установки в абнормал должно быть отрицательным!", m.TimeTicksTracker >= 0L);
      return this._abnormal != null && this._abnormal.Info != null && -13 == this._abnormal.Info.Code ? ((m.Days * 24 + m.Hours) * 60 + m.Minutes) * 60 + m.Secunds : (int) Math.Round(new TimeSpan(-m.TimeTicksTracker).TotalSeconds);
    }
    /// <summary>
    /// Shows the abnormal-point dialog while holding objLock_DialogRunning and then
    /// _objLock_MakeAbnormalPoint. During the dialog m_bDialogRunning is set and m_pmBraker is
    /// locked, which makes WaitEndDialog and WaitCalc wait. A Yes answer makes an abnormal point of
    /// the model. If the dialog throws, the result keeps its Yes default, and the finally block
    /// still clears the flag and unlocks.
    /// </summary>
    private ConfirmAbnormalPointRetVals DialogConfirmAbnormalPointInternal(
      int iErrorCode,
      string sCaption,
      string sMessage,
      string sModelName,
      string sFileName,
      string sParamName,
      string sRefPoint,
      string sTaskInfo,
      Dictionary<string, string> logs)
    {
      lock (this.objLock_DialogRunning)
      {
        ConfirmAbnormalPointRetVals returnedValue = ConfirmAbnormalPointRetVals.Yes;
        lock (this._objLock_MakeAbnormalPoint)
        {
          this.m_bDialogRunning = true;
          this.m_pmBraker.Lock();
          try
          {
            // The model is looked up by its name, so sModelName must be a key of Models.
            nmModelInfo model = this.m_ProjInfo.Models[sModelName];
            this.StopModelTimeTicksTracker(model);
            returnedValue = this.RaiseOnDialogConfirmAbnormalPoint(iErrorCode, sCaption, sMessage, sModelName, sFileName, sParamName, sRefPoint, sTaskInfo, logs, this.ModelAbnormalIP(model), this.ModelAbnormalElapsedSeconds(model));
            if (ConfirmAbnormalPointRetVals.Yes == returnedValue)
              this.MakeAbnormalPoint(model);
          }
          catch (Exception ex)
          {
            this.AddToLog("Ошибка при показе диалога обработки абнормалов.", ex, true);
          }
          finally
          {
            this.m_bDialogRunning = false;
            this.m_pmBraker.UnLock();
          }
          return returnedValue;
        }
      }
    }
    /// <summary>
    /// Yes is the fallback answer. It is returned without a dialog when the caller asks for the
    /// event-handler check and the calculation no longer continues, or when the wait for the GUI
    /// protocol-load lock is abandoned.
    /// </summary>
    protected ConfirmAbnormalPointRetVals DialogConfirmAbnormalPoint(
      int iErrorCode,
      string sCaption,
      string sMessage,
      string sModelName,
      string sFileName,
      string sParamName,
      string sRefPoint,
      string sTaskInfo,
      bool bCheckEventHandlerEnabled,
      Dictionary<string, string> logs)
    {
      if (bCheckEventHandlerEnabled && !this.CalcContinues)
      {
        this.AddToLog("WARNING! DialogConfirmAbnormalPoint - обработка абнормала отменена (!EventHandlerEnabled). Сюда попадать не должно, должно блокироваться раньше.", false);
        return ConfirmAbnormalPointRetVals.Yes;
      }
      return !this.WaitGuiCalcProtocolLoadUnlock() ? ConfirmAbnormalPointRetVals.Yes : this.DialogConfirmAbnormalPointInternal(iErrorCode, sCaption, sMessage, sModelName, sFileName, sParamName, sRefPoint, sTaskInfo, logs);
    }
    /// <summary>
    /// Convenience overload that keeps the event-handler check on and passes no logs.
    /// </summary>
    protected ConfirmAbnormalPointRetVals DialogConfirmAbnormalPoint(
      int iErrorCode,
      string sCaption,
      string sMessage,
      string sModelName,
      string sFileName,
      string sParamName,
      string sRefPoint = null,
      string sTaskInfo = null)
    {
      return this.DialogConfirmAbnormalPoint(iErrorCode, sCaption, sMessage, sModelName, sFileName, sParamName, sRefPoint, sTaskInfo, true, (Dictionary<string, string>) null);
    }
    /// <summary>
    /// Uses the same objLock_DialogRunning as the abnormal-point dialog, so one core shows only one
    /// of these dialogs at a time. m_pmBraker stays locked while the box is up. The result is
    /// DialogResult.None if raising the event throws.
    /// </summary>
    public DialogResult ShowMessageBox(
      string sMsg,
      string sCaption,
      MessageBoxButtons mbiButton,
      MessageBoxIcon mbiIcon)
    {
      lock (this.objLock_DialogRunning)
      {
        DialogResult dialogResult = DialogResult.None;
        try
        {
          this.m_pmBraker.Lock();
          this.AddToLog($"Показ окна с сообщением.\r\nЗаголовок: {sCaption}\r\nСообшение: {sMsg}", false);
          dialogResult = this.RaiseOnShowMessageBox(sMsg, sCaption, mbiButton, mbiIcon);
        }
        catch (Exception ex)
        {
          this.AddToLog("Ошибка при показе окна с сообщением.", ex, true);
        }
        finally
        {
          this.m_pmBraker.UnLock();
        }
        return dialogResult;
      }
    }
    public DialogResult ShowMessageBox(string sMsg, string sCaption)
    {
      return this.ShowMessageBox(sMsg, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }
    /// <summary>
    /// Error variant: OK button with the Hand icon.
    /// </summary>
    public DialogResult ShowMessageBoxErr(string sMsg, string sCaption)
    {
      return this.ShowMessageBox(sMsg, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }
    public DialogResult ShowMessageBoxErr(string sMsg)
    {
      return this.ShowMessageBoxErr(sMsg, nmMUISupport.cs_nmCoreCls_ShowMessageBoxErr_Caption);
    }
    /// <summary>
    /// Both the project helper and the OnModelAllInParamsPresent event must agree that the inputs
    /// are ready.
    /// </summary>
    protected bool ModelAllInParamsPresent(uint uiModelID)
    {
      return nmProjInfoHelper.ModelAllInParamsPresent(this.m_ProjInfo, uiModelID) && this.RaiseOnModelAllInParamsPresent(uiModelID);
    }
    /// <summary>
    /// Unlike GetRunModelEnabled, this also checks isAbnormal, and it has no override and no
    /// network-client check.
    /// </summary>
    protected bool CalcContinues
    {
      get
      {
        return !this._bStopCalcFlag && !this.m_bIsTerm && !this.isCalcIterEnd && !this.m_bTermAfterCalcEnd && !this.isAbnormal && !this.m_pmBraker.IsAbortImmediately;
      }
    }
    /// <summary>
    /// Calls are serialized by waiting on m_bIsRuning_OnNtwrlErrServerTimeout. The first timeout
    /// creates the waiter (5000) and starts the dialog thread; later reports only update the
    /// existing waiter. It always returns -1.
    /// </summary>
    protected int OnNtwrlErrServerTimeout(bool bTimeout, string sIP, int iPort, string sDesc)
    {
      while (this.m_bIsRuning_OnNtwrlErrServerTimeout)
        nmThreadHlpr.WaitMSec(50, true);
      this.m_bIsRuning_OnNtwrlErrServerTimeout = true;
      try
      {
        if (bTimeout && this.m_ServerTimeoutWaiting == null)
        {
          this.m_ServerTimeoutWaiting = new nmServerTimeoutWaiting(5000, sIP, iPort, sDesc);
          new Thread(new ThreadStart(this.ServerTimeoutDlgThreadFunc)).Start();
          return -1;
        }
        if (this.m_ServerTimeoutWaiting != null)
          this.m_ServerTimeoutWaiting.Update(bTimeout, sIP, iPort, sDesc);
        return -1;
      }
      finally
      {
        this.m_bIsRuning_OnNtwrlErrServerTimeout = false;
      }
    }
    protected void BreakTimeoutDlgWaiting()
    {
      if (this.m_ServerTimeoutWaiting == null)
        return;
      this.m_ServerTimeoutWaiting.Stop();
    }
    /// <summary>
    /// Runs on its own thread. If RaiseOnServerTimeout returns true, it locks m_pmBraker, raises a
    /// network break for model -1 with code 4, and aborts. In every case it then clears the waiter,
    /// which lets RunNextModels go on, and exits this thread's message loop.
    /// </summary>
    protected void ServerTimeoutDlgThreadFunc()
    {
      if (this.RaiseOnServerTimeout(this.m_ServerTimeoutWaiting))
      {
        this.m_pmBraker.Lock();
        this.RaiseOnNetworkErrorBreak(-1, 4, "");
        this.m_pmBraker.AbortImmediately();
      }
      this.m_ServerTimeoutWaiting = (nmServerTimeoutWaiting) null;
      Application.ExitThread();
    }
    /// <summary>
    /// Returns 0 in every case except one: a Retry answer for error code 6 returns 1. Events are
    /// dropped when the core is not running, when the calculation no longer continues (a server
    /// timeout is still handled unless the run is aborting), when the sender is neither m_nClnt,
    /// null nor an nmDirectPythonModel, or when the GUI protocol-load wait is abandoned.
    /// </summary>
    protected int OnNtwrlErrInternal(object sender, int iModelID, int iErrCode, string sErrStr)
    {
      this.AddToLog(string.Format("OnNtwrlErr: begin. iModelID = {0}, iErrCode = {1}, sErrStr = {2}", (object) iModelID, (object) iErrCode, (object) sErrStr), false);
      nmNetworkLibErrCodes networkLibErrCodes = (nmNetworkLibErrCodes) iErrCode;
      if (!this.IsRunning)
      {
        this.AddToLog("OnNtwrlErr: обработка события заблокирована, поскольку расчет был остановлен (!CalcIsRunning).", false);
        return 0;
      }
      if (!this.CalcContinues && !this.m_pmBraker.IsAbortImmediately && (nmNetworkLibErrCodes.EC_SERVER_TIMEOUT == networkLibErrCodes || nmNetworkLibErrCodes.EC_USER_CONTROLLED_SERVER_TIMEOUT == networkLibErrCodes))
        this.AddToLog("OnNtwrlErr: обработка события заблокирована (!EventHandlerEnabled), НО событие серверного таймаута будет обработано, поскольку нет m_pmBraker.IsAbortImmediately!", false);
      else if (!this.CalcContinues)
      {
        this.AddToLog("OnNtwrlErr: обработка события заблокирована (!EventHandlerEnabled).", false);
        return 0;
      }
      if (sender != this.m_nClnt && sender != null && !(sender is nmDirectPythonModel))
      {
        this.AddToLog("WARNING! OnNtwrlErr: обработка события заблокирована (sender != m_nClnt  (sender != null &&  !(sender is nmPythonModel), вероятно запоздало).", false);
        return 0;
      }
      if (!this.WaitGuiCalcProtocolLoadUnlock())
        return 0;
      switch (networkLibErrCodes)
      {
        case nmNetworkLibErrCodes.EC_NO_ERR:
          this.AddToLog("WARNING! OnNtwrlErr: пришел код EC_NO_ERR", false);
          break;
        // A critical model error gets its message and logs from an XML error body when there is
        // one. The dialog result decides what follows: Yes ends the iteration, No also raises a
        // network break and aborts, and Retry puts the model back to None so a later pass runs it
        // again.
        case nmNetworkLibErrCodes.EC_MODEL_CRITICAL_ERROR:
          nmModelInfo nmModelInfo = this.m_ProjInfo.Models.GetItem((uint) iModelID);
          var sStdErrHlpr = (string) sErrStr;
          Dictionary<string, string> sLogs = (Dictionary<string, string>) null;
          if (nmXMLErrorMessage.IsXMLErrorMessage(sErrStr))
          {
            nmXMLErrorMessage errorMessage = nmXMLErrorMessage.CreateFromString(sErrStr);
            sStdErrHlpr = errorMessage.CommonErrorMessage;
            sLogs = errorMessage.LogMessages;
          }
          string msg;
          if (sender is nmDirectPythonModel)
            msg = string.Format(nmMUISupport.csErrBodyBegin + nmMUISupport.csModelCriticalErrorPrefix + nmMUISupport.csErrAdditionalInfo + nmMUISupport.cs_nmThreadCore_ModelErr_Msg, (object) nmModelInfo.Name, (object) sStdErrHlpr);
          else
          {
            // Each "\n \t" sequence becomes the "[i_f_m]" marker, and the marker is also added at
            // both ends of the text.
            if (sStdErrHlpr.IndexOf("\n \t") != -1)
            {
              sStdErrHlpr = sStdErrHlpr.Replace("\n \t", "[i_f_m]");
              sStdErrHlpr = "[i_f_m]" + sStdErrHlpr + "[i_f_m]";
            }
            msg = string.Format(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_MODEL_CRITICAL_ERROR, (object) nmModelInfo.Name, (object) sStdErrHlpr);
          }
          this.AddToLog($"OnNtwrlErr ({networkLibErrCodes.ToString()}): {msg}", false);
          string sMessage = nmMUISupport.nmMainCtlModelPrefixMsg + nmModelInfo.Name + "(" + nmModelInfo.LocalPath + ")\n" + msg;
          // The event-handler check is off here because the filters above have already passed.
          ConfirmAbnormalPointRetVals retVals = this.DialogConfirmAbnormalPoint(iErrCode, nmMUISupport.csModelCriticalErrorCaption, sMessage, nmModelInfo.Name, (string) null, (string) null, (string) null, (string) null, false, sLogs);
          switch (retVals)
          {
            case ConfirmAbnormalPointRetVals.Yes:
              this.AddToLog("OnNtwrlErr: ConfirmAbnormalPointRetVals.Yes", false);
              this.isCalcIterEnd = this.m_bTermAfterCalcEnd = true;
              break;
            case ConfirmAbnormalPointRetVals.No:
              this.AddToLog("OnNtwrlErr: ConfirmAbnormalPointRetVals.No", false);
              this.isCalcIterEnd = this.m_bTermAfterCalcEnd = true;
              this.RaiseOnNetworkErrorBreak(iModelID, iErrCode, sErrStr);
              this.m_pmBraker.AbortImmediately();
              break;
            case ConfirmAbnormalPointRetVals.Retry:
              this.AddToLog("OnNtwrlErr: ConfirmAbnormalPointRetVals.Retry", false);
              this.AddToLog("Model " + nmModelInfo.ID.ToString() + " [try again], " + this.CoreName, false);
              nmModelInfo.CalculationState = iosoModelCalculationState.None;
              break;
          }
          break;
        default:
          string sStdErrHlpr1 = "";
          string sErrStr1 = "";
          // A model timeout, or a connection, socket or network-settings error, frees the failed
          // connection and the calculation goes on; the models started on it run again.
          if (nmNetworkLibErrCodes.EC_MODEL_TIMEOUT == networkLibErrCodes ||
              nmNetworkLibErrCodes.EC_MODEL_TIMEOUT_RECREATE == networkLibErrCodes ||
              nmNetworkLibErrCodes.EC_CONNECT == networkLibErrCodes ||
              nmNetworkLibErrCodes.EC_SOCKET == networkLibErrCodes ||
              nmNetworkLibErrCodes.EC_NETWORKSETTINGS == networkLibErrCodes)
          {
            this.isCalcIterEnd = false;
            nmModelInfo = this.m_ProjInfo.Models.GetItem((uint) iModelID);
            if (nmModelInfo != null)
            {
              AddToLog(String.Format("OnNtwrlErr 2: не соединиться с сервером (код: {0}). Модель: '{1}'. iModelID = {2}.", networkLibErrCodes, nmModelInfo.Name, iModelID), false);
              ModelConnectionsUnlockOnError(nmModelInfo.connectionSettingsUID);
            }
            else
            {
              AddToLogAssert(String.Format("OnNtwrlErr 2: не соединиться с сервером и не найти модель по идентификатору " +
                  $"iModelID = {iModelID}. Возможно, это сообщение не связано с конкретной моделью."));
              // With no model, the connection UID is built from sErrStr and the project's default
              // CPU master node port.
              ModelConnectionsUnlockOnError(lornetroConnectionInfoHelper.MakeUID(sErrStr, m_ProjInfo.CPUMasterNodeDefPortVal));
            }
            return 0;
          }
          // Every other code ends the current iteration and, below, aborts the run through
          // m_pmBraker.
          this.isCalcIterEnd = true;
          if (nmNetworkLibErrCodes.EC_CANT_CONNECT_TO_SERVER == networkLibErrCodes || nmNetworkLibErrCodes.EC_SERVER_TIMEOUT == networkLibErrCodes || nmNetworkLibErrCodes.EC_USER_CONTROLLED_SERVER_TIMEOUT == networkLibErrCodes)
          {
            // These server-level codes are logged as an assert here, and sErrStr is cleared so it
            // adds nothing to the text below.
            this.AddToLogAssertIf("nmThreadCoreCls.OnNtwrlErrInternal. Сюда попадать не должно. События, не идентифицируемые по ID расчетного ядра, обрабатываются в главном ядре. Код ошибки: " + ((int) networkLibErrCodes).ToString(), true);
            sErrStr = "";
          }
          else if (this.m_ProjInfo != null || this.m_ProjInfo.Models.GetItem((uint) iModelID) != null)
          {
            // When the model is known, its name, IP and port are added to the error text.
            nmModelInfo = this.m_ProjInfo.Models.GetItem((uint) iModelID);
            if (nmModelInfo != null)
              sStdErrHlpr1 = string.Format(nmMUISupport.csErrMdlSettings, (object) nmModelInfo.Name, (object) nmModelInfo.IP, (object) nmModelInfo.Port);
            else
              this.AddToLog($"WARNING! OnNtwrlErr: не удалось найти модель по идентификатору iModelID = {iModelID}. Возможно, это сообщение не связано с конкретной моделью.", false);
          }
          // For code 6 a Retry/Cancel box is shown, and Retry returns 1 without aborting. Cancel
          // falls through to the abort with an empty message.
          if (6 == iErrCode)
          {
            string caption = "Не удается установить соединение: " + sErrStr + ":" + iModelID.ToString();
            if (DialogResult.Retry == this.ShowMessageBox(nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmNetworkLibErrCodes) iErrCode, (string) null, this.m_Log), caption, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand))
              return 1;
          }
          else
          {
            sErrStr1 = "";
            // When both XML tags occur, the StdStreamErrorMessage element is parsed, its
            // CommonErrorMessage is replaced by the model settings text, and the element's XML
            // becomes the message.
            if (sErrStr.IndexOf("CommonErrorMessage") != -1 && sErrStr.IndexOf("StdStreamErrorMessage") != -1)
            {
              XElement xelement = XElement.Parse(sErrStr).Element("StdStreamErrorMessage");
              xelement.Element("CommonErrorMessage").Value = sStdErrHlpr1;
              sErrStr1 = xelement.ToString();
            }
            else
            {
              // For code 10 with an XML body, only its common message is passed on to build the
              // text.
              if (10 == iErrCode && nmXMLErrorMessage.IsXMLErrorMessage(sErrStr))
                sErrStr = nmXMLErrorMessage.CreateFromString(sErrStr).CommonErrorMessage;
              sErrStr1 = nmLibErrCodesHelper.getNetwLibErrMsgByCodes(this.WindowOwner, (nmNetworkLibErrCodes) iErrCode, sErrStr, this.m_Log) + sStdErrHlpr1;
            }
            this.AddToLog($"OnNtwrlErr ({networkLibErrCodes.ToString()}): {sErrStr1}", false);
          }
          // m_pmBraker is locked before the break event so that waiting code holds while it is
          // handled, then the run is aborted.
          this.m_pmBraker.Lock();
          this.RaiseOnNetworkErrorBreak(iModelID, iErrCode, sErrStr1);
          this.m_pmBraker.AbortImmediately();
          break;
      }
      this.AddToLog("OnNtwrlErr: end2, return 0", false);
      return 0;
    }
    /// <summary>
    /// Waiting may go on only while the core is running and no immediate abort was requested; each
    /// check is logged.
    /// </summary>
    protected bool CanWait()
    {
      bool flag = this.IsRunning && !this.m_pmBraker.IsAbortImmediately;
      this.AddToLog($"CanDoAction ({flag})", false);
      return flag;
    }
    /// <summary>
    /// Built from the first entry of ParamStudioProtocol and this core's number.
    /// </summary>
    private string CurrentProtocolPointUniqName
    {
      get
      {
        return nmThreadCoreCls.GetProtocolPointUniqName(this.m_ProjInfo.ParamStudioProtocol[0], this.CoreNumber);
      }
    }
  }
}
