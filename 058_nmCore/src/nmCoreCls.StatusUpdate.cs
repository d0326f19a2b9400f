/*
 * Takes a batch of optimizer points, turns their normalized inputs into project values, and either
 * answers each one from earlier results or queues it for calculation. It then waits until enough
 * results exist and returns them. StatusUpdateInternal drives the batch: FindPointInProtocol
 * decides whether a stored protocol entry may be reused, and the thread-core helpers scan
 * _arrCores under _arrCores_LocObject to find, count and feed the cores. WaitCalc and
 * CheckCalcWaitingCondition pace the waiting and can abort an automatic run. m_pmBraker is checked
 * before, during and after the run, and it is locked while any message box or question dialog is
 * open.
 */
using iosoLog;
using Microsoft.Win32;
using nmMUI;
using nmNetworkTools;
using nmOptimizerLib;
using nmProjInfo;
using nmShared;
using nmShared2;
using nmSharedConst;
using nmTextView;
using nmThreadCore;
using nmWinControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace nmCore{
public partial class nmCoreCls{			

  /// <summary>
  /// Returns null whenever a braker check, an abort or a dependent-parameter error cancels the
  /// batch; otherwise it returns whatever SaveAMOutFile produces. Only the first
  /// MaxCoreCountForComputation input points are handled, so with a limit of 4 and 6 points,
  /// indices 0..3 are used and 4..5 are ignored. Each handled point ends up in one of four places:
  /// it is reused from completed points, stored as an abnormal point, copied from the protocol, or
  /// queued in calcPoints for the cores.
  /// </summary>
  protected nmOptimizerLib.AMDataOut[] StatusUpdateInternal(nmOptimizerLib.AMDataIn[] amdiInDataArr){
    AddToLog("вызов StatusUpdate - положить полученные входные параметры в массив временных параметров");
    // ChechkRetVal returns true for both rvEndCalc and rvReturnFromFunc, but only rvEndCalc also
    // aborts and breaks the run.
    if(ChechkRetVal(m_pmBraker.BeforeRunModel())){
      AddToLog("Расчет новых точек отменен (m_pmBraker.BeforeRunModel)");
      return null;
    }

    // Read once, so the per-point loop bound and the completed-count target of the wait loop below
    // use the same value.
    int iMaxCoreCountForComputation = MaxCoreCountForComputation;

    // Parameter descriptions looked up by tpi.RefID below, both to convert values and to find the
    // model of each dependent parameter.
    nmProjInfo.nmFileParamInfoCln ldi = nmProjInfo.nmProjInfoHelper.GetParams(m_ProjInfo, true, false, false, false, null, false);

    List<nmThreadCore.nmThreadCoreCls.CalcPointData> calcPoints = new List<nmThreadCore.nmThreadCoreCls.CalcPointData>();

    for (int i = 0; i < iMaxCoreCountForComputation && i < amdiInDataArr.Length; i++){
      nmOptimizerLib.AMDataIn pnt = amdiInDataArr[i];
      nmProjInfo.nmProtocolPoint pnr = new nmProjInfo.nmProtocolPoint();
      nmProjInfo.nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;

      // A point with no input values skips conversion and dependent filling, and goes straight to
      // output allocation and the protocol lookup.
      if (pnt.arrAnInVal != null && pnt.arrAnInVal.Length != 0){
        int iPSize = pnt.arrAnInVal.Length;

        nmOptimizerLib.AMDataOut existedPoint;
        // A point that is already completed is added to both the completed list and its cache and
        // is not written to any protocol or calculated.
        if (isComplitedPointExists(pnt, out existedPoint))
        {
          AddToLog2("isComplitedPointExists == true (no calculation, no protocol, return to optimizer)");
          _alCompletedPoints.Add(existedPoint);
          _alCompletedPointsCache.Add(existedPoint);
          continue;
        }

        // Slot j pairs with ti.InParams.Item(j), so the task's input list must be in the same
        // order as the optimizer's values.
        pnr.InParams = new Object[iPSize]; //в оптимизаторах значения параметров считаются нормированные

        // Enum values are packed densely into EnumParams. For inputs [number, enum, number, enum],
        // EnumParams[0] holds the raw value of j=1 and EnumParams[1] holds the raw value of j=3.
        int nEnumPos = 0;
        if (ti.InParams.GetEnumCount() > 0)
        {
          pnr.EnumParams = new object[ti.InParams.GetEnumCount()];
        }

        for (int j = 0; j < iPSize; j++){
          nmOptimizerLib.AMAnInVal aaIn = pnt.arrAnInVal[j];

          //конвертирую из нормированных значений в практические
          nmInTaskParamInfo tpi = ti.InParams.Item(j);
          // An independent enum keeps two forms: the converted enum value in InParams and the raw
          // optimizer value in EnumParams.
          if((tpi.Type == nmInTaskParamType.Independent) && (tpi.IsEnum == true))
          {
            ((object[])pnr.InParams)[j] = tpi.ConvertValOptimToEnum(aaIn.dVal);
            ((object[])pnr.EnumParams)[nEnumPos] = aaIn.dVal;
            nEnumPos++;
          }
          else
          {
            // When ldi has no entry for this RefID, the optimizer value is stored as it is, with
            // no conversion.
            nmProjInfo.nmFileParamInfo fi = ldi[tpi.RefID];
            if (fi == null)
              ((object[])pnr.InParams)[j] = aaIn.dVal;
            else
              ((object[])pnr.InParams)[j] = nmProjInfo.nmProjInfoHelper.ConvertOptValToProjVal(fi, aaIn.dVal);
          }
        }

        // Изменить константу из задания (но не из math-выражения) - осуществляется тут, чтобы не использовать вложенные циклы в nmmodelcls.GetDependOutParam
        for (int j = 0; j < iPSize; j++){
          // This second pass sets the formula to "1" for each dependent input that is the loop
          // iterator of a Loop model. It runs before the filling pass below, so that pass sees the
          // changed formula.
          nmInTaskParamInfo tpi = ti.InParams.Item(j);

          if (tpi.Type == nmInTaskParamType.Dependent){
            nmFileParamInfo fi = ldi.GetItem(tpi.RefID);

            nmProjInfo.nmModelInfo mi = m_ProjInfo.IdToModel(fi.ID);
            if(nmModelTypeGuides.Loop == mi.ModelTypeGuid &&
              mi.LoopIteratorParam.ID == tpi.RefID)
            {
              tpi.Formula = "1";
            }
          }
        }

        // +++ Логика ПОЕЗДА, выбор назначения для зависимых параметров
        for (int j = 0; j < iPSize; j++){
          // FillDependentInParam fills slot j of pnr. A single failure shows an error, breaks the
          // run and returns null, which drops every point gathered so far in this batch.
          nmInTaskParamInfo tpi = ti.InParams.Item(j);

          if (tpi.Type == nmInTaskParamType.Dependent){
            string errorText;
            nmFileParamInfo fi = ldi.GetItem(tpi.RefID);
            if(!m_ProjInfo.FillDependentInParam(fi, ti, pnr, j, out errorText)){
              ShowMessageBoxErr(errorText, nmMUI.nmMUISupport.csParamFormulaCalcErrCaption);
              DoVerbBreakInternal(true);
              return null;
            }
          }
        }
      }

      //Выходные параметры
      pnr.OutParams = new Object[((System.Collections.CollectionBase)ti.OutParams).Count];

      // The protocol lookup runs only after all inputs, dependent ones included, are final,
      // because matching compares every input slot.
      nmProjInfo.nmCalcProtocolPoint foundPoint = FindPointInProtocol(pnr);
      // A point that is not in the protocol and fails the bound check is never calculated. It is
      // stored at once as a finished point whose outputs are filled by GenerateAbnormalValue.
      if (foundPoint == null && !CheckInputDependSynAndMarkAbnormalIfNotInBound(pnr))
      {
        nmProjInfo.nmCalcProtocolPoint cpr2 = new nmProjInfo.nmCalcProtocolPoint();
        cpr2.Protocol = pnr.CreateCopy();
        cpr2.Protocol.CalcDateTime = DateTimeExtension.NowUTC(default(DateTime));
        cpr2.Protocol.bFullCalculatedPoint = true;
        cpr2.Protocol.IsPointInWork = false;

        nmMathHelper.GenerateAbnormalValue(ref cpr2.Protocol.OutParams);

        // The iteration number is the task's last ended iteration plus one.
        AppendTaskCompletedPoint(pnt, cpr2, null, null, ti.iEndedIter + 1, false);
      }
      else if (foundPoint != null)
      {
        // The point returned by CreateCopy is appended with a fresh UTC time. Synthetic parameters
        // are recalculated on foundPoint.Protocol, the stored entry, not on cpr2.
        nmProjInfo.nmCalcProtocolPoint cpr2 = foundPoint.CreateCopy();
        cpr2.Protocol.CalcDateTime = DateTimeExtension.NowUTC(default(DateTime));
          
        AddToLog("nmCoreCtl.StatusUpdate before AppendTaskCompletedPoint");

        // Protocol matching compares only InParams, so the enum values of the current request
        // replace those of the stored point.
        cpr2.Protocol.EnumParams = pnr.EnumParams;
        AddToLog2("FindPointInProtocol == true (no calculation, add to protocol)");

        nmProjInfo.nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(m_ProjInfo, ti, foundPoint.Protocol, false, false);

        AppendTaskCompletedPoint(pnt, cpr2, foundPoint, null, ti.iEndedIter + 1, false);
      }
      else{
        AddToLog("nmCoreCtl.StatusUpdate ignore AppendTaskCompletedPoint");
        AddToLog2("FindPointInProtocol == false (go to calculation)");
        // Only points that are new and pass the bound check reach the cores, carrying both the
        // optimizer form and the protocol form.
        calcPoints.Add(new nmThreadCore.nmThreadCoreCls.CalcPointData(pnt, pnr));
      }
    }

    // Checked once, after every point has been sorted, and before any calculation starts.
    if(ChechkRetVal(m_pmBraker.OnRunModel())){
      AddToLog("Расчет новых точек отменен (m_pmBraker.OnRunModel)");
      return null;
    }

    if (m_pmBraker.IsAbortImmediately){
      AddToLog("Новая итерация отменена (m_pmBraker.IsAbortImmediately)");
      return null;
    }

    // Points put into _alCompletedPoints in the loop above already count toward this target. The
    // loop otherwise ends only through one of its returns.
    while(_alCompletedPoints.Count < iMaxCoreCountForComputation){
      // Cleared on every pass because the manual branch waits for this flag to be set again.
      m_bIsCalcIterEnd = false;

      if(m_pmBraker.IsAbortImmediately)
      {
        AddToLog("Новая итерация отменена (m_pmBraker.IsAbortImmediately)");
        return null;
      }
      
      // With nothing queued, the loop waits 100 ms and checks again while a core is busy or the
      // project is manual. An automatic project with no busy core falls through, so cores can
      // still supply cached points.
      if (calcPoints.Count == 0)
      {
        if (ThreadCoreActiveCalcExists() || nmProjDataExchangeType.Manual == m_ProjInfo.Type)
        {
          WaitCalc(100);
          continue;
        }
      }

      // In automatic mode each pass hands at most one point to one core.
      if (m_ProjInfo.Type == nmProjDataExchangeType.Automatic)
      {
        AddToLog("");
        AddToLog("*********************************************************************");
        AddToLog("New automatic task iteration.");

        // A true result from RaiseBeforeRunModels cancels the whole batch.
        if (RaiseBeforeRunModels(_alCompletedPoints.Count))
        {
          return null;
        }

        lock (_arrCores_LocObject)
        {
          if (_arrCores != null)
          {
            // Round-robin scan starting at _startCoreNumber. The first ready core takes its own
            // cached point first, and the head of calcPoints otherwise. After a hand-off, the
            // index stays on that core. Example: 3 cores, index 1, core 1 busy, core 2 ready: core
            // 2 gets the point and the index stays 2. On the next pass core 2 is busy, the index
            // reaches 3 and wraps to 0.
            while (_startCoreNumber < _arrCores.Length)
            {
              nmThreadCore.nmThreadCoreCls tcore = _arrCores[_startCoreNumber];

              if (tcore.IsReadyForCalc)
              {
                nmThreadCore.nmThreadCoreCls.CalcPointData cpc = tcore.LoadCachedPoint();
                if (cpc == null && calcPoints.Count > 0)
                {
                  cpc = calcPoints[0];
                  cpc.p.CalcDateTime = DateTimeExtension.NowUTC(default(DateTime));

                  calcPoints.RemoveAt(0);
                }

                if (cpc == null)
                {
                  break;
                }

                // The last argument is true when this was the last queued point.
                tcore.SetPoint(cpc, 1, 1, calcPoints.Count == 0);
                break;
              }

              _startCoreNumber++;
            }

            if (_startCoreNumber >= _arrCores.Length)
            {
              _startCoreNumber = 0;
            }
          }
        }
        
        // Waits while every running core is busy. It may also abort the run if no core is active
        // any more.
        WaitCalc(50);

        RaiseAfterRunModels();
        
        if (m_pmBraker.IsAbortImmediately)
        {
          DoVerbBreakInternal(true);
          AddToLog("Iteration finished (m_pmBraker.IsAbortImmediately)");
          AddToLog("*********************************************************************");
          AddToLog("");
          return null;
        }
      }
      else
      {
        // Manual mode: an empty queue here ends the batch with null. This is logged as a warning
        // after a user break or abort, and as an assertion otherwise, in which case the run is
        // also broken.
        DeleteInAMFile();
        if (calcPoints.Count == 0)
        {
          if (m_bDoVerbUserBreak || m_pmBraker.IsAbortImmediately)
          {
            AddToLog("WARNING! StatusUpdate. Нет ни одной рассчитанной точки в массиве calcPoints в момент прерывания расчета (возможно, это нормально).");
            return null;
          }

          AddToLogAssertIf("StatusUpdate. Нет ни одной рассчитанной точки в массиве calcPoints, но должны бы быть.", calcPoints.Count == 0);

          DoVerbBreakInternal(true);
          return null;
        }

        // Saved so the wait below can tell when a new completed point arrives.
        int completedCountBefore = _alCompletedPoints.Count;

        List<nmProjInfo.nmProtocolPoint> arrPoints = new List<nmProjInfo.nmProtocolPoint>();

        // Отправить ЛОГИЧЕСКИЕ точки на расчет
        foreach (nmThreadCore.nmThreadCoreCls.CalcPointData cpc in calcPoints)
        {
          cpc.p.CalcDateTime = DateTimeExtension.NowUTC(default(DateTime));

          arrPoints.Add(cpc.p);
        }
        calcPoints.Clear();

        RaiseRecommendedPointsUpdate(arrPoints.ToArray());

        // Ожидания оптимизации
        while (_alCompletedPoints.Count == completedCountBefore && !m_bIsCalcIterEnd && CanWait())
        {
          nmThreadHlpr.WaitMSec(500, true);
        }
      }
    }

    // After-run check. As with the earlier checks, rvEndCalc also aborts and breaks.
    if(ChechkRetVal(m_pmBraker.AfterRunModel())){
      AddToLog("Iteration finished (ChechkRetVal(m_pmBraker.AfterRunModel()))");
      AddToLog("*********************************************************************");
      AddToLog("");
      return null;
    }

    WaitCalc(50);

    AddToLog("StatusUpdate - SaveAMOutFile()");
    nmOptimizerLib.AMDataOut[] newAmdoArr = SaveAMOutFile();

    AddToLog("nmCoreCls. StatusUpdate. Iteration finished");
    AddToLog("*********************************************************************");
    AddToLog("");

    return newAmdoArr;
  }

  /// <summary>
  /// Matches a point by exact double equality of its inputs (project values). The task protocol is searched
  /// first, then the project protocol.
  /// </summary>
  private nmProjInfo.nmCalcProtocolPoint FindPointInProtocolInternal(nmProjInfo.nmProtocolPoint p)
  {
    // The lock is held across both protocol scans. Other code that takes the same lock waits until
    // the search is done.
    lock (this.objThreadCoreArr_OnParamProtocolUpdate_Locker)
    {
      int lSizeP = ((object[])p.InParams).Length;
      double[] arrISpec = new double[lSizeP];
      for (int i = 0; i < lSizeP; i++)
      {
        try
        {
          // The inputs are already project values. One that is not a double shows a box and
          // leaves 0 for that slot. The search still goes on with it.
          arrISpec[i] = (double)((object[])p.InParams)[i];
        }
        catch (System.Exception ex)
        {
          nmWinControls.nmMessageBox.Show(ex.Message, "Error in FindPointInProtocolInternal");
        }
      }

      bool bFind = false;
      if (m_ProjInfo.Tasks.Count != 0)
      {
        nmProjInfo.nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;
        // Each entry is checked on its first lSizeP inputs only, so an entry with more inputs can
        // still match on that prefix. The first match wins. Example: the search [1.0, 2.5] matches
        // an entry [1.0, 2.5] but not one with [1.0, 2.5000001].
        for (int id = 0; id < ti.CalcProtocol.Count; id++)
        {
          nmProjInfo.nmCalcProtocolPoint cp = ti.CalcProtocol[id];
          bFind = true;
          for (int j = 0; j < lSizeP; j++)
          {
            double dVal = (double)((object[])cp.Protocol.InParams)[j];
            if (arrISpec[j] != dVal)
            {
              bFind = false;
              break;
            }
          }

          if (bFind)
          {
            return cp;
          }
        }
      }

      // The project protocol is searched when there is no task or the task protocol has no match.
      for (int id = 0; id < m_ProjInfo.CalcProtocol.Count; id++)
      {
        nmProjInfo.nmCalcProtocolPoint cp = m_ProjInfo.CalcProtocol[id];
        bFind = true;
        for (int j = 0; j < lSizeP; j++)
        {
          double dVal = (double)((object[])cp.Protocol.InParams)[j];
          if (arrISpec[j] != dVal)
          {
            bFind = false;
            break;
          }
        }

        if (bFind)
        {
          return m_ProjInfo.CalcProtocol[id];
        }
      }
      return null;
    }
  }

  /// <summary>
  /// Поиск точки в кэше с учетом флага, что проверяется кэш или нет (кэш может не проверяться оптимизатором!)
  /// </summary>
  /// <param name="p">Вх. точка</param>
  /// <returns>Найденная точка из кэша</returns>
  private nmProjInfo.nmCalcProtocolPoint FindPointInProtocol(nmProjInfo.nmProtocolPoint p)
  {
    // Returns null unless several things hold: a project exists, a match is found, reuse of
    // counted points is on, the owner's approximation map is non-empty, and no model's map entry
    // holds the point's CallIndex. In safe-file mode the point's work directory must also exist.
    if (m_ProjInfo == null)
    {
      return null;
    }

    nmProjInfo.nmCalcProtocolPoint foundPoint = FindPointInProtocolInternal(p);
    if (foundPoint == null || m_ProjInfo._bUseAlreadyCountedPoints == false)
    {
      return null;
    }

    nmProjInfo.nmTaskInfo taskInfo = m_ProjInfo.Tasks[foundPoint.TaskRefID];
    // The owner is the task when Tasks[TaskRefID] finds one, and the parametric study with that ID
    // otherwise.
    nmProjInfo.nmParametricTask parametricTask = taskInfo != null ? null : m_ProjInfo.GetParametricStudy(foundPoint.TaskRefID, false);
    Dictionary<uint, Dictionary<int, object>> approximationMap = taskInfo != null ? taskInfo.CalcProtocol.ApproximationMap : (parametricTask != null ? parametricTask.ParamStudioProtocol.ApproximationMap : null);

    if (approximationMap == null)
    {
      return null;
    }

    lock (approximationMap)
    {
      if ((approximationMap.Count == 0))
      {
        return null;
      }

      foreach (nmProjInfo.nmModelInfo mtr in m_ProjInfo.Models)
      {
        // A CallIndex listed under any model in the map rules out reuse of the point.
        Dictionary<int, object> extremes = approximationMap.ContainsKey(mtr.ID) ? approximationMap[mtr.ID] : null;
        if ((extremes != null) && extremes.ContainsKey(foundPoint.CallIndex))
        {
          return null;
        }
      }
    }

    // Without safe-file mode, the directory checks below are skipped.
    if (!m_ProjInfo.SafeFileModeIsActive)
    {
      return foundPoint;
    }

    // Only the first model that has safe files decides the result, because of the break below. If
    // no model has safe files, the found point is returned.
    foreach (nmProjInfo.nmModelInfo mtr in m_ProjInfo.Models)
    {
      if (mtr.SafeFiles != null && mtr.SafeFiles.Length > 0)
      {
        // A TaskRefID of 0 always fails in safe-file mode.
        bool failed = foundPoint.TaskRefID == 0;
        if (!failed)
        {
          string path = null;
          // CallIndex counts from 1, so CallIndex 5 refers to protocol entry 4.
          int protocolIndex = foundPoint.CallIndex - 1;

          // IDs at or above this bound are looked up as parametric studies, not as tasks.
          if (foundPoint.TaskRefID >= 4294940000u)
          {
            nmProjInfo.nmParametricTask task = m_ProjInfo.GetParametricStudy(foundPoint.TaskRefID, true);
            if (task == null)
            {
              AddToLog(String.Format("ERROR! FindPointInProtocol. Not found parametrical task for ID = {0} (protocolIndex = {1})", foundPoint.TaskRefID, protocolIndex));
            }
            else
            {
              nmProtocolPointCln protocol = task.ParamStudioProtocol;
              if (protocol.Count <= protocolIndex || protocolIndex < 0)
              {
                AddToLog(String.Format("ERROR! FindPointInProtocol. Invalid parametric point (protocolIndex = {0})", protocolIndex));
              }
              else if (nmProjInfo.nmModelSafeFileInfo.GetUniqNameByInputArr((object[])foundPoint.Protocol.InParams) != nmProjInfo.nmModelSafeFileInfo.GetUniqNameByInputArr((object[])protocol[protocolIndex].InParams))
              {
                AddToLog(String.Format("ERROR! FindPointInProtocol. Input parameters values do not match (protocolIndex = {0})", protocolIndex));
              }
              else
              {
                if (protocol[protocolIndex].bFullCalculatedPoint == false)
                {

                  AddToLog(String.Format("ERROR! FindPointInProtocol. Parametric point is not caclulated (protocolIndex = {0})", protocolIndex));

                }
                else
                {
                  path = nmProjInfo.nmModelSafeFileInfo.GetRootDirectoryWorkPath(task, foundPoint.CallIndex);
                }
              }
            }
          }
          else
          {
            nmProjInfo.nmTaskInfo task = m_ProjInfo.Tasks[foundPoint.TaskRefID];
            if (task == null)
            {
              AddToLog(String.Format("ERROR! FindPointInProtocol. Task not exists (taskID = {0}, protocolIndex = {1})", foundPoint.TaskRefID, protocolIndex));
            }
            else if (task.CalcProtocol.Count <= protocolIndex || protocolIndex < 0)
            {
              AddToLog(String.Format("ERROR! FindPointInProtocol. Invalid task point (protocolIndex = {0})", protocolIndex));
            }
            else if (nmModelSafeFileInfo.GetUniqNameByInputArr((object[])foundPoint.Protocol.InParams) != nmModelSafeFileInfo.GetUniqNameByInputArr((object[])task.CalcProtocol[protocolIndex].Protocol.InParams))
            {
              AddToLog(String.Format("ERROR! FindPointInProtocol. Input parameters values do not match (protocolIndex = {0})", protocolIndex));
            }
            else
            {
              path = nmProjInfo.nmModelSafeFileInfo.GetRootDirectoryWorkPath(task, foundPoint.CallIndex);
            }
          }
          // Each check that fails only logs and leaves path null, so the point is then rejected
          // here. A path also fails when its directory does not exist on disk.
          failed = string.IsNullOrEmpty(path) || !System.IO.Directory.Exists(path);
        }
         
        if (failed)
        {
          foundPoint = null;
        }
        
        break;
      }
    }

    return foundPoint;
  }

  /// <summary>
  /// Null when no core definition is selected or the selected one is not marked as used. Otherwise
  /// it is the core whose CpuDef ID matches the definition.
  /// </summary>
  public nmThreadCore.nmThreadCoreCls SelectedCore
  {
    get
    {
      nmProjInfo.nmCPUDef foundCore = SelectedCoreDef();
      if (foundCore == null || !foundCore.bUsed)
      {
        return null;
      }

      return ThreadCoreByDef(foundCore);
    }
  }
  /// <summary>
  /// In local mode this is the first core's definition; otherwise it is the project's SelectedCPU.
  /// Any exception, such as from an empty core array, gives null.
  /// </summary>
  private nmProjInfo.nmCPUDef SelectedCoreDef()
  {
    try
    {
      bool bIsLocal = nmProjectMode.LocalMode == m_ProjInfo.Mode;

      lock (_arrCores_LocObject)
      {
        nmProjInfo.nmCPUDef lco = _arrCores != null ? _arrCores[0].CpuDef : null;
        nmProjInfo.nmCPUDef rco = m_ProjInfo.SelectedCPU;

        nmProjInfo.nmCPUDef foundCore = bIsLocal ? lco : rco;
        return foundCore;
      }
    }
    catch (Exception)
    {
      return null;
    }
  }

  /// <summary>
  /// Ищет на всех рабочих станциях
  /// </summary>
  /// <param name="id"></param>
  /// <returns></returns>
  private nmThreadCore.nmThreadCoreCls ThreadCoreByID(uint id)
  {
    // In local mode the ID is ignored and core 0 is returned. Otherwise it is the first non-null
    // core whose CpuDef ID matches, or null.
    lock (_arrCores_LocObject)
    {
      if (_arrCores == null)
      {
        return null;
      }

      if (nmProjectMode.LocalMode == m_ProjInfo.Mode)
      {
        return _arrCores[0];
      }

      nmThreadCore.nmThreadCoreCls retVal = null;
      foreach (nmThreadCore.nmThreadCoreCls tcc in _arrCores)
      {
        if (tcc != null && tcc.CpuDef.ID == id)
        {
          retVal = tcc;
          break;
        }
      }
      return retVal;
    }
  }

  /// <summary>
  /// Ищет на своей станции
  /// </summary>
  /// <param name="cpuDef"></param>
  /// <returns></returns>
  public nmThreadCore.nmThreadCoreCls ThreadCoreByDef(nmProjInfo.nmCPUDef cpuDef)
  {
    // Uses the same search as ThreadCoreByID, so in local mode the definition is ignored. A null
    // cpuDef throws.
    return ThreadCoreByID(cpuDef.ID); 
  }

  /// <summary>
  /// Same rules as ThreadCoreByID, but matching on CoreName with exact string equality.
  /// </summary>
  private nmThreadCore.nmThreadCoreCls ThreadCoreByName(string sCoreName)
  {
    lock (_arrCores_LocObject)
    {
      if (_arrCores == null)
      {
        return null;
      }

      if (nmProjectMode.LocalMode == m_ProjInfo.Mode)
      {
        return _arrCores[0];
      }

      nmThreadCore.nmThreadCoreCls retVal = null;
      foreach (nmThreadCore.nmThreadCoreCls tcc in _arrCores)
      {
        if (tcc != null && tcc.CoreName == sCoreName)
        {
          retVal = tcc;
          break;
        }
      }
      return retVal;
    }
  }

  /// <summary>
  /// A null core falls back to SelectedCore.
  /// </summary>
  protected void MakeAbnormalPoint(nmThreadCore.nmThreadCoreCls tcore, int crashInfoIndex)
  {
    if (tcore == null)
    {
      tcore = SelectedCore;
    }

    tcore.MakeAbnormalPoint(crashInfoIndex);
  }

  /// <summary>
  /// Returns the first model that has an input file whose transfer file has the given file's ID, or
  /// null when there is none.
  /// </summary>
  protected nmProjInfo.nmModelInfo GetTargetModelIdToTranferOfOutFile(nmProjInfo.nmDataFileInfo nmdfi)
  {
    foreach (nmProjInfo.nmModelInfo mi in m_ProjInfo.Models)
    {
      foreach (nmProjInfo.nmDataFileInfo ndi in mi.InFiles)
      {
        if (ndi.nmdfiTransferFile != null && nmdfi.ID == ndi.nmdfiTransferFile.ID)
          return mi;
      }
    }
    return null;
  }

  /// <summary>
  /// The log-clear request is one-shot: only the first client created after m_bNeedClearClientLog
  /// is set clears its log, and the flag is then reset.
  /// </summary>
  protected nmNtwrkClient CreateNtwrkClient(UInt32 id, string name)
  {
    nmNtwrkClient result = new nmNtwrkClient(id, name);

    result.LogIsLocked = this.LogIsLocked;

    if(m_bNeedClearClientLog)
    {
      result.ClearLog();
      this.m_bNeedClearClientLog = false;
    }

    return result;
  }

  /// <summary>
  /// Does nothing if the main client already exists. Only an instance with no Tag becomes the
  /// global connection error handler. The session ID is set before network events are hooked.
  /// </summary>
  protected void CreateMainClientObject()
  {
    if (_mainCoreManager != null)
    {
      return;
    }

    _mainCoreManager = CreateNtwrkClient(
      nmNetworkTools.nmNtwrkClient.OBJECTS_ID_LIST.MainCoreCalc,
      Tag == null? "MainCoreCalc" : "SelectiveCoreCalc");

    _mainCoreManager.SessionID = _sessionId;
    if (Tag == null)
    {
      nmNetworkTools.nmNtwrkClient.ConnectionErrHandlerObj = _mainCoreManager;

      AddToLog("Set ConnectionErrHandlerObj: " + _mainCoreManager.Name);
    }

    InitNtwrkEvents();
  }

  /// <summary>
  /// Events are unhooked before the client is disposed. The field is then cleared so
  /// CreateMainClientObject can build a new client.
  /// </summary>
  protected void DestroyMainClientObject()
  {
    DeInitNtwrkEvents();

    this._mainCoreManager.Dispose();
    this._mainCoreManager = null;

    AddToLog("DestroyMainClientObject finished");
  }

  /// <summary>
  /// A short-lived client is created only to shut down all servers; _clearCache chooses whether the
  /// cache is also cleared.
  /// </summary>
  protected void DestroyClientObject()
  {
    nmNtwrkClient destroyClient = new nmNtwrkClient(
      nmNtwrkClient.OBJECTS_ID_LIST.DestroyClientObjectID,
      "DestroyClientObject");

    AddToLog("DestroyClientObject before m_nClnt.ShutdownAllServers");
    destroyClient.ShutdownAllServers(
      _clearCache == true? nmNetworkTools.LORNETRO_CLIENT_SHUTDOWN_TYPE.DISCONNECT_WITH_CLEAR_CACHE: nmNetworkTools.LORNETRO_CLIENT_SHUTDOWN_TYPE.DISCONNECT_ONLY);

    destroyClient.Dispose();

    AddToLog("DestroyClientObject finished");
  }
#region threadcore
  /// <summary>
  /// Counts cores that are running and have not been told to stop.
  /// </summary>
  private int GetActiveThreadCoreCount()
  {
    lock (_arrCores_LocObject)
    {
      if (_arrCores == null)
      {
        return 0;
      }

      int iRunningCount = 0;
      foreach (nmThreadCore.nmThreadCoreCls tcc in _arrCores)
      {
        if (tcc != null && tcc.IsRunning && tcc.StopCalcFlag == false)
        {
          iRunningCount++;
        }
      }

      return iRunningCount;
    }
  }

  /// <summary>
  /// True when any running core is busy, that is, not ready for a point.
  /// </summary>
  private bool ThreadCoreActiveCalcExists()
  {
    lock (_arrCores_LocObject)
    {
      if (_arrCores == null)
      {
        return false;
      }

      foreach (nmThreadCore.nmThreadCoreCls tcc in _arrCores)
      {
        if (tcc != null && tcc.IsRunning && tcc.IsReadyForCalc == false)
        {
          return true;
        }
      }


      return false;
    }
  }

  /// <summary>
  /// True when any running core is idle and ready for a point.
  /// </summary>
  private bool ThreadCoreWaitingExists()
  {
    lock (_arrCores_LocObject)
    {
      if (_arrCores == null)
      {
        return false;
      }

      foreach (nmThreadCore.nmThreadCoreCls tcc in _arrCores)
      {
        if (tcc != null && tcc.IsRunning && tcc.IsReadyForCalc)
        {
          return true;
        }
      }


      return false;
    }
  }

#endregion
  /// <summary>
  /// True means keep waiting. A break, an abort, an idle core, or a non-manual project with no
  /// active core normally ends the wait, unless a dialog or message box is open. Example: automatic
  /// mode with two busy cores keeps waiting, and the wait ends when one becomes ready.
  /// </summary>
  private bool CheckCalcWaitingCondition()
  {
    if (m_bDoVerbUserBreak || 
      m_pmBraker.IsAbortImmediately ||
      ThreadCoreWaitingExists() ||
      nmProjDataExchangeType.Manual != m_ProjInfo.Type && GetActiveThreadCoreCount() <= 0)
    {
      return m_bShowDialogRuning == true || nmWinControls.nmMessageBox.IsShowing;
    }

    return true;
  }

  /// <summary>
  /// Sleeps at least once for iTimeOut even if the condition is false at once. After waiting, an
  /// automatic project with no active core is aborted.
  /// </summary>
  protected void WaitCalc(long iTimeOut)
  {
    bool bLongWait = true;
    while (
      CheckCalcWaitingCondition())
    {
      nmThreadHlpr.WaitMSec(iTimeOut);
      bLongWait = false;
    }

    if (bLongWait)
    {
      nmThreadHlpr.WaitMSec(iTimeOut);
    }

    if(GetActiveThreadCoreCount() == 0 && 
      m_ProjInfo.Type == nmProjDataExchangeType.Automatic)
    {
      m_pmBraker.AbortImmediately();
    }
  }
  /// <summary>
  /// Polls every 50 ms until the dialog flag set by ShowMessageBox_Lock is cleared.
  /// </summary>
  protected void WaitEndDialog()
  {
    while (m_bShowDialogRuning == true)
    {
      nmThreadHlpr.WaitMSec(50, true);
    }

  }
  /// <summary>
  /// Returns false as soon as CanWait refuses while the GUI protocol-load lock is held, and true
  /// once the lock is free.
  /// </summary>
  protected bool WaitGuiCalcProtocolLoadUnlock()
  {
    while (m_ProjInfo.LockObject.IsLocked(nmProjInfoLockType.GuiCalcProtocolLoad))
    {
      if (CanWait() == false)
      {
        AddToLog("WaitGuiCalcProtocolLoadUnlock - ожидание прервано, отменить действие (CanWait == FALSE)");
        return false;
      }

      nmThreadHlpr.WaitMSec(50, true);
    }

    return true;
  }

  /// <summary>
  /// True tells the caller to stop; rvEndCalc also aborts and breaks the run. Any value not listed
  /// lets the caller go on.
  /// </summary>
  protected bool ChechkRetVal(nmShared.ReturnVal rv)
  {
    switch (rv)
    {
      case ReturnVal.rvContinueFunc:
        {
          return false;
        }
      case ReturnVal.rvEndCalc:
        {
          m_pmBraker.AbortImmediately();
          DoVerbBreakInternal(true);
          return true;
        }
      case ReturnVal.rvReturnFromFunc:
        {
          return true;
        }
      default:
        {
          return false;
        }
    }
  }

  private DialogResult MessageBoxSafeInternal(Control ctrl, string sMsg, string sCaption, MessageBoxButtons mbiButton, MessageBoxIcon mbiIcon)
  {
    return nmMessageBox.Show(ctrl, sMsg, sCaption, mbiButton, mbiIcon);
  }


  /// <summary>
  /// Runs the box on the thread that owns ctrl through Control.Invoke, blocking until the box is
  /// closed and returning its result.
  /// </summary>
  private DialogResult MessageBoxSafe(Control ctrl, string sMsg, string sCaption, MessageBoxButtons mbiButton, MessageBoxIcon mbiIcon)
  {
    object[] args = new object[5];
    args[0] = ctrl;
    args[1] = sMsg;
    args[2] = sCaption;
    args[3] = mbiButton;
    args[4] = mbiIcon;

    return (DialogResult)ctrl.Invoke(new MessageBoxSafeDelegate(MessageBoxSafeInternal), args);
  }

  /// <summary>
  /// While running, the taskbar shows a warning and paused progress, and the question becomes the
  /// status message. Failures there are only logged. The dialog runs under the dialog lock with the
  /// braker locked, and an exception returns OK.
  /// </summary>
  public DialogResult ShowQuestionDlg(string caption, string question, string yes, string no, bool showCancelButton = true)
  {
    if (IsRunning)
    {
      try
      {
        FormFromControl(WindowOwner).SetTaskbarOverlayIcon(SystemIcons.Warning, string.Empty);
        FormFromControl(WindowOwner).SetTaskbarProgressState(Windows7.DesktopIntegration.Windows7Taskbar.ThumbnailProgressState.Paused);

        nmWindowsFormsExtensions.Status = nmMUISupport.LORNETRO_CalcStationStatus_Error; // Ошибка выполнения расчета
        nmWindowsFormsExtensions.CalcStatusMessage = question;
      }
      catch (System.Exception exc)
      {
        AddToLog("ShowQuestionDlg." + "nmWindowsFormsExtensions.", exc, true);
      }
    }

    lock (objLock_ShowDialog)
    {
      try
      {
        ShowMessageBox_Lock();

        DialogResult dialogResult = dlgQuestion.ShowDialog(WindowOwner, caption, question, yes, no, showCancelButton);

        ShowMessageBox_Unlock();

        return dialogResult;
      }
      catch (System.Exception exc)
      {
        AddToLog("ShowQuestionDlg." + "Ошибка при показе окна с сообщением.", exc, true);
        return System.Windows.Forms.DialogResult.OK;
      }
      finally
      {
        ShowMessageBox_Unlock();
      }
    }
  }

  /// <summary>
  /// Taskbar error state is set only while running and when bShowTasbarError is true. The message
  /// is logged before it is shown, and any exception during showing returns OK.
  /// </summary>
  public DialogResult ShowMessageBox(string sMsg, string sCaption, MessageBoxButtons mbiButton, MessageBoxIcon mbiIcon, bool bShowTasbarError = true)
  {
    DialogResult result = DialogResult.None;
    if (IsRunning && bShowTasbarError)
    {
      try
      {
        FormFromControl(WindowOwner).SetTaskbarOverlayIcon(SystemIcons.Error, string.Empty);
        FormFromControl(WindowOwner).SetTaskbarProgressState(Windows7.DesktopIntegration.Windows7Taskbar.ThumbnailProgressState.Error);
        nmWindowsFormsExtensions.Status = nmMUISupport.LORNETRO_CalcStationStatus_Error; // Ошибка выполнения расчета
        nmWindowsFormsExtensions.CalcStatusMessage = sMsg;
      }
      catch (System.Exception exc)
      {
        AddToLog("ShowMessageBox." + "nmWindowsFormsExtensions.",exc, true);
      }
    }

    lock (objLock_ShowDialog)
    {
      try
      {
        ShowMessageBox_Lock();

        AddToLog(String.Format("Показ окна с сообщением.\r\nЗаголовок: {0}\r\nСообшение: {1}", sCaption, sMsg));

        return MessageBoxSafe(WindowOwner, sMsg, sCaption, mbiButton, mbiIcon);
      }
      catch (System.Exception exc)
      {
        AddToLog("Ошибка при показе окна с сообщением.", exc, true);
        return System.Windows.Forms.DialogResult.OK;
      }
      finally
      {
        ShowMessageBox_Unlock();
      }
    }
  }

  public DialogResult ShowMessageBox(string sMsg, string sCaption, bool bShowTasbarError = true)
  {
    return ShowMessageBox(sMsg, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Information, bShowTasbarError);
  }

  public DialogResult ShowMessageBoxErr(string sMsg, string sCaption)
  {
    return ShowMessageBox(sMsg, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, true);
  }

  public DialogResult ShowMessageBoxErr(string sMsg)
  {
    return ShowMessageBoxErr(sMsg, nmMUISupport.cs_nmCoreCls_ShowMessageBoxErr_Caption);
  }

    /// <summary>
    /// While the flag is set, WaitCalc and WaitEndDialog keep waiting; the braker is locked for the
    /// same span.
    /// </summary>
    private void ShowMessageBox_Lock()
  {
    m_bShowDialogRuning = true;
    m_pmBraker.Lock();
  }

  private void ShowMessageBox_Unlock()
  {
    m_pmBraker.UnLock();
    m_bShowDialogRuning = false;
  }

  #region ==================================Crash Point Start==================================
  /// <summary>
  /// CrashInfoSettings.ConfirmPoint decides whether the confirm event is raised; a point
  /// recalculation always raises it. If the user unchecks the crash entry while ShowAll is active,
  /// the settings switch to ShowList with unknown crashes shown. Otherwise, or on any exception,
  /// the result is Yes.
  /// </summary>
  private nmThreadCore.ConfirmAbnormalPointRetVals DialogConfirmAbnormalPointInternal(
    object sender,
    int iErrorCode, // nmThreadCore.ConfirmAbnormalPointErrorVals
    string sCaption,
    string sMessage,
    string sModelName,
    string sFileName,
    string sParamName,
    string sRefPoint,
    string sTaskInfo,
    Dictionary<string, string> logs,
    string ip, int elapsedSeconds)
  {
    try
    {
      nmCrashInfo ccopy = null;
      if (m_ProjInfo.CrashInfoSettings.ConfirmPoint(iErrorCode, sCaption, nmProjInfoHelper.CrashInfoMsgExtract(sMessage), sModelName, sFileName, sParamName, sRefPoint, sTaskInfo, logs, out ccopy) || this._isPointRecalculation)
      {
        nmThreadCore.ConfirmAbnormalPointRetVals retVal = RaiseConfirmAbnormalPoint(sender, ref ccopy, ip, elapsedSeconds);

        if (ccopy.Checked == false && nmCrashInfoShowType.ShowAll == m_ProjInfo.CrashInfoSettings.ShowType)
        {
          m_ProjInfo.CrashInfoSettings.ShowType = nmCrashInfoShowType.ShowList;
          m_ProjInfo.CrashInfoSettings.UnknownShowType = nmCrashInfoUnknownShowType.Show;
        }

        return retVal;
      }


      return nmThreadCore.ConfirmAbnormalPointRetVals.Yes;
    }
    catch (Exception exc)
    {
      AddToLog("DialogConfirmAbnormalPointInternal", exc, true);
      return nmThreadCore.ConfirmAbnormalPointRetVals.Yes;
    }
  }
  #endregion ==================================Crash Point End==================================
}
}
