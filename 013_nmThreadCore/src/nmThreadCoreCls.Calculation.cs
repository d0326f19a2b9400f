/*
 * Runs the per-core calculation loop and the event, error, logging and cleanup plumbing around it.
 * StartCalcThreadFunc drives StartCalcInternal, which repeatedly takes the working point queued by
 * SetPoint (or a point restored by LoadCache), runs the models, publishes the result through
 * FillProtocol and then clears the point. Stopping and aborting go through StopCalc,
 * DoVerbBreakInternal, Terminate and TerminateAllModels. These share the flags isCalcIterEnd,
 * m_bTermAfterCalcEnd, _bStopCalcFlag and _abnormal with the loop. _objPointSetupLock keeps point
 * setup and point clearing from interleaving with the loop's choice of the next point.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;
using System.Diagnostics;
using nmShared;
using nmMUI;
using System.Threading;
using iosoLog;
using System.Data.Common;

namespace nmThreadCore
{
	public partial class nmThreadCoreCls
	{
		#region --- EVENTS
		/// <summary>
		/// Handlers receive this core, the protocol point and the current point's safe-files temp
		/// root directory. Exceptions from handlers are logged and not rethrown.
		/// </summary>
		protected virtual void RaiseOnParamProtocolUpdate(nmProjInfo.nmCalcProtocolPoint objCalcProtocolPoint)
		{
			AddToLog("ThreadCore: RaiseOnParamProtocolUpdate");
			try
			{
				if (OnParamProtocolUpdate != null)
				{
					MTDelegate.Invoke(OnParamProtocolUpdate, new object[] { this, objCalcProtocolPoint, GetCurrentPointSafeFilesTmpRootDir() });
				}
			}
			catch (Exception e)
			{
				AddToLog("RaiseOnParamProtocolUpdate", e);
			}
		}

		public event nmCoreEventHandler_OnModelAllInParamsPresent OnModelAllInParamsPresent;
		/// <summary>
		/// Result when nobody is subscribed is true; a handler exception yields false. The
		/// handler's return value is cast to bool from MTDelegate.Invoke's object result.
		/// </summary>
		protected virtual bool RaiseOnModelAllInParamsPresent(uint uiModelID)
		{
			AddToLog("ThreadCore: RaiseOnModelAllInParamsPresent");
			try
			{
				if (OnModelAllInParamsPresent != null)
				{
					return (bool)MTDelegate.Invoke(OnModelAllInParamsPresent, new object[] { this, uiModelID });
				}
				return true;
			}
			catch (Exception e)
			{
				AddToLog("RaiseOnModelAllInParamsPresent", e);
				return false;
			}
		}
		
		public event nmCoreEventHandler_OnServerTimeout OnServerTimeout;
		/// <summary>
		/// Same defaults as RaiseOnModelAllInParamsPresent: true with no subscriber, false when a
		/// handler throws.
		/// </summary>
		protected virtual bool RaiseOnServerTimeout(nmServerTimeoutWaiting stwController)
		{
			AddToLog("ThreadCore: RaiseOnServerTimeout");
			try
			{
				if (OnServerTimeout != null)
				{
					return (bool)MTDelegate.Invoke(OnServerTimeout, new object[] { this, stwController });
				}
				return true;
			}
			catch (Exception e)
			{
				AddToLog("RaiseOnServerTimeout", e);
				return false;
			}
		}

		public event nmNetworkTools.CanDoActionHandler CanDoAction;
		/// <summary>
		/// Unlike the other raisers, this calls the delegate directly rather than through
		/// MTDelegate.Invoke and writes no entry log line. It passes null as the third argument; no
		/// subscriber means the action is allowed.
		/// </summary>
		protected virtual bool RaiseCanDoAction(long nAction)
		{
			try
			{
				if (CanDoAction != null)
				{
					return CanDoAction(this, nAction, null);
				}
				return true;
			}
			catch (Exception e)
			{
				AddToLog("RaiseCanDoAction", e);
				return false;
			}
		}

		public event nmThreadCoreEventHandler_OnShowMessageBox OnShowMessageBox;
		/// <summary>
		/// No subscriber yields DialogResult.None; a handler exception yields DialogResult.Abort,
		/// so callers can tell "no UI" from "failed".
		/// </summary>
		protected virtual DialogResult RaiseOnShowMessageBox(string message, string caption, MessageBoxButtons button, MessageBoxIcon icon)
		{
			AddToLog("ThreadCore: RaiseOnShowMessageBox");
			try
			{
				if (OnShowMessageBox != null)
				{
					return (DialogResult)MTDelegate.Invoke(OnShowMessageBox, new object[] { this, message, caption, button, icon });
				}
				return DialogResult.None;
			}
			catch (Exception e)
			{
				AddToLog("RaiseOnShowMessageBox", e);
				return DialogResult.Abort;
			}
		}

		public event nmThreadCoreEventHandler_OnDialogConfirmAbnormalPoint OnDialogConfirmAbnormalPoint;
		/// <summary>
		/// Both the no-subscriber and the exception paths return Yes, so without a working dialog
		/// an abnormal point is treated as confirmed.
		/// </summary>
		protected virtual ConfirmAbnormalPointRetVals RaiseOnDialogConfirmAbnormalPoint(
			int errorCode, string caption, string message, string modelName, string fileName, string paramName, string refPoint, string taskInfo, Dictionary<string, string> logs, string ip, int elapsedSeconds)
		{
			AddToLog("ThreadCore: RaiseOnDialogConfirmAbnormalPoint");
			try
			{
				if (OnDialogConfirmAbnormalPoint != null)
				{
					return (ConfirmAbnormalPointRetVals)MTDelegate.Invoke(
						OnDialogConfirmAbnormalPoint,
						new object[] { this, errorCode, caption, message, modelName, fileName, paramName, refPoint, taskInfo, logs, ip, elapsedSeconds });
				}
				return ConfirmAbnormalPointRetVals.Yes;
			}
			catch (Exception e)
			{
				AddToLog("RaiseOnDialogConfirmAbnormalPoint", e);
				return ConfirmAbnormalPointRetVals.Yes;
			}
		}

		public event nmThreadCoreEventHandler_BreakCalculation BreakCalculation;
		/// <summary>
		/// Notifies subscribers that the whole calculation is being broken; only reached from
		/// DoVerbBreakInternal when its all argument is true.
		/// </summary>
		protected virtual void RaiseBreakCalculation()
		{
			AddToLog("ThreadCore: RaiseBreakCalculation");
			try
			{
				if (BreakCalculation != null)
				{
					MTDelegate.Invoke(BreakCalculation, new object[] { this });
				}
			}
			catch (Exception e)
			{
				AddToLog("RaiseBreakCalculation", e);
			}
		}
		#endregion

		#region --- ERRORS
		/// <summary>
		/// Builds a localized message for a parameter value that does not fit its file format and
		/// asks the user through DialogConfirmAbnormalPoint. Returns true without asking when the
		/// iteration already ended. Every answer ends in false, meaning the point cannot continue.
		/// </summary>
		protected bool ParamValueTruncated(nmProjInfo.nmModelInfo nmmi, int iLen, nmProjInfo.nmFileParamInfo nmfpiParam, nmProjInfo.nmDataFileInfo nmdfiFile)
		{
			if (isCalcIterEnd)
				return true;
			nmProjInfo.nmFileParamInfo objFilePI = nmfpiParam;
			nmProjInfo.nmParamValue objPV = null;
			// TmpProjInfo is locked because other threads read and fill it during a calculation.
			lock (m_ProjInfo.TmpProjInfo)
			{
				objPV = m_ProjInfo.TmpProjInfo.InParams.Item(objFilePI.ID);
			}

			string sFormatForErrMsg = objFilePI.Format.FormatType == nmProjInfo.nmFileParamFormatType.Integer    ?	nmMUISupport.csParamFormatForErrMsg_Integer :
									  objFilePI.Format.FormatType == nmProjInfo.nmFileParamFormatType.Float      ?	nmMUISupport.csParamFormatForErrMsg_Float     :
									  objFilePI.Format.FormatType == nmProjInfo.nmFileParamFormatType.Exponential ?	nmMUISupport.csParamFormatForErrMsg_Exponential :
																														nmMUISupport.csParamFormatForErrMsg_String;

			// Worked example: Float with Precision 3 gives "F3", so 2.5 prints as "2.500". Integer
			// with Length 5 gives "D5", and 42.6 is rounded to 43 and prints as "00043".
			string sNumericFormat = null;
			if (objFilePI.Format.FormatType == nmProjInfo.nmFileParamFormatType.Float)
			{
				sNumericFormat = "F" + objFilePI.Format.Precision.ToString();
			}
			else if (objFilePI.Format.FormatType == nmProjInfo.nmFileParamFormatType.Exponential)
			{
				sNumericFormat = "E" + objFilePI.Format.Precision.ToString();
			}
			else
			{
				sNumericFormat = "D" + objFilePI.Format.Length.ToString();
			}
			string sValueForErrMsg = null;
			if (objFilePI.Format.FormatType == nmProjInfo.nmFileParamFormatType.Integer)
			{
				sValueForErrMsg = ((int)Math.Round(objPV.Val.dbl)).ToString(sNumericFormat);
			}
			else if (objFilePI.Format.FormatType == nmProjInfo.nmFileParamFormatType.Exponential || objFilePI.Format.FormatType == nmProjInfo.nmFileParamFormatType.Float)
			{
				sValueForErrMsg = objPV.Val.dbl.ToString(sNumericFormat);
			}
			else
			{
				// String parameters show their string value, passed through CorrectStringValue
				// rather than formatted.
				sValueForErrMsg = nmVariantHelper.CorrectStringValue(objPV.Val.s);
			}
			string sTypeForErrMsg = objFilePI.Type == nmProjInfo.nmFileParamType.In  ? nmMUISupport.csParamTypeForErrMsg_Input  :
									objFilePI.Type == nmProjInfo.nmFileParamType.Out ? nmMUISupport.csParamTypeForErrMsg_Output : nmMUISupport.csParamTypeForErrMsg_Transfer;
			string sMessage = "";
			// For String formats sMessage stays empty, so the later string.Format produces an
			// empty message.
			switch (objFilePI.Format.FormatType)
			{
				case nmProjInfo.nmFileParamFormatType.Integer:
					sMessage = nmMUISupport.csParamValueTruncErr_Integer;
					break;
				case nmProjInfo.nmFileParamFormatType.Float:
					sMessage = nmMUISupport.csParamValueTruncErr_Float;
					break;
				case nmProjInfo.nmFileParamFormatType.Exponential:
					sMessage = nmMUISupport.csParamValueTruncErr_Exponential;
					break;
				case nmProjInfo.nmFileParamFormatType.String:
					break;
			}

			// Placeholders {0}..{10} map in order: model name, model path, file name, file path,
			// parameter name, parameter kind, value, format name, length, precision and the actual
			// length iLen.
			sMessage = string.Format(sMessage
					, nmmi.Name
					, nmmi.LocalPath
					, nmdfiFile.Name
					, nmdfiFile.LocalPath
					, objFilePI.Name
					, sTypeForErrMsg
					, sValueForErrMsg
					, sFormatForErrMsg
					, objFilePI.Format.Length
					, objFilePI.Format.Precision
					, iLen);

			ConfirmAbnormalPointRetVals ret = DialogConfirmAbnormalPoint(
				-6, nmMUISupport.csParamValueTruncErrCaption, sMessage, nmmi.Name, nmdfiFile.Name, objFilePI.Name
			);
			switch (ret)
			{
				// Yes ends the iteration and sets m_bExceptNotCorrect without aborting. No ends
				// the iteration and aborts immediately. Any other answer is logged as an assertion
				// and also aborts.
				case ConfirmAbnormalPointRetVals.Yes:
					AddToLog("ParamValueTruncated: ConfirmAbnormalPointRetVals.Yes");
					isCalcIterEnd = true;
					m_bExceptNotCorrect = true;
					return false;
				case ConfirmAbnormalPointRetVals.No:
					AddToLog("ParamValueTruncated: ConfirmAbnormalPointRetVals.No");
					isCalcIterEnd = true;
					m_pmBraker.AbortImmediately();
					return false;
				default:
					AddToLogAssertIf("ParamValueTruncated: ConfirmAbnormalPointRetVals.Retry. Не должно быть возможности повтора у ошибки с усечением параметра, наверное.", true);
					m_pmBraker.AbortImmediately();
					return false;
			}
		}
		#endregion

		#region --- Common
		#region --- Log managment
		/// <summary>
		/// Locking is mirrored onto the network client when one exists, so both logs stay in the
		/// same state.
		/// </summary>
		public bool LogIsLocked
		{
			get { return m_Log.Locked; }
			set 
			{ 
				m_Log.Locked = value;
				if (m_nClnt != null)
					m_nClnt.LogIsLocked = value;
			}
		}
		#region --- Logs (+cs)
		/// <summary>
		/// Clears the log kept under ModelConnectionLogFileName; called from Init.
		/// </summary>
		private void ClearLog()
		{
			m_Log.Clear(ModelConnectionLogFileName);
		}
		private void AddToLog(string sStr, bool writeToDebugWindow = false)
		{
			m_Log.Add(sStr, (string)null);
		}
		/// <summary>
		/// Writes the message and, when assert is true, flags it as an assertion in the log.
		/// </summary>
		private void AddToLogAssertIf(string sStr, bool assert)
		{
			m_Log.Add(sStr,assert);
		}
		private void AddToLogAssert(string sStr)
		{
			AddToLogAssertIf(sStr, true);
		}
		/// <summary>
		/// Exception overload; assert defaults to true, so logged exceptions are flagged unless the
		/// caller opts out.
		/// </summary>
		private void AddToLog(string sStr, Exception e, bool assert = true)
		{
			m_Log.Add(sStr, e, assert);
		}
		#endregion
		#endregion

		#region --- GET\SET methods
		#region --- Initialization
		protected void Init()
		{
			ClearLog();
		}
		#endregion

		/// <summary>
		/// Abnormal state is represented by whether a crash incident object exists. Setting true
		/// creates an empty incident only when none exists, keeping one already filled in, and logs
		/// an assertion. Setting false discards it.
		/// </summary>
		bool isAbnormal
		{
			get { return _abnormal != null; }
			set {  
				if(value && _abnormal == null) {
					AddToLogAssert("Set isPrtclPntAbnormal: init empty nmCrashIncident.");
					_abnormal = new nmProjInfo.nmCrashIncident();
				} else if(!value) {
					_abnormal = null;
				}
			}
		}
		/// <summary>
		/// Assigning a different project resets all run state: calc type, breaker, counters,
		/// termination flags, abnormal state, the stop flag, the cache flag and the safe-file list.
		/// It also keeps a copy of the new project in _projInfoBase. Assigning the same instance
		/// again changes nothing.
		/// </summary>
		public nmProjInfo.nmProjInfoCls ProjInfo 
		{ 
			get { return m_ProjInfo; }
			set 
			{
				if (m_ProjInfo != value)
				{
					m_CalcType = nmCalcType.None;
					m_pmBraker.Init();
					m_iOutFilesCnt = 0;
					m_bIsTerm = false;
					isCalcIterEnd = false;
					m_bTermAfterCalcEnd = false;
					isAbnormal = false;
					m_CurRvgrType = RvgrType.rtNone;
					m_ProjInfo = value;
					if(value != null)
						_projInfoBase = m_ProjInfo.CreateCopy();
					else
						_projInfoBase = null;
					_bStopCalcFlag = false;
					_cacheLoaded = false;
                    _modelSafedFiles.Clear();
				}
			}
		}
		/// <summary>
		/// True only when Tag is a string equal to csSelective; a non-string or null Tag gives
		/// false.
		/// </summary>
		public bool IsSelective
		{
			get
			{
				return (Tag is string) ? (string)Tag == csSelective : false;
			}
		}
		public int IterationIndex
		{
			get { return _iterationIndex; }
		}
		public int CallIndex
		{
			get { return _callIndex; }
		}
		protected nmCalcType CalcType
		{
			get { return m_CalcType; }
		}
		/// <summary>
		/// The core counts as running while a calc type is set; DoVerbBreakInternal sets it back to
		/// None.
		/// </summary>
		public bool IsRunning
		{
			get
			{
				return CalcType != nmCalcType.None;
			}
		}
		protected bool ProjExists
		{
			get { return m_ProjInfo != null; }
		}
		protected Control WindowOwner
		{
			get { return m_WindowOwner; }
			set { m_WindowOwner = value; }
		}

		/// <summary>
		/// Also empties this core's shared values, which are refilled by cloning the project's
		/// values in StartCalcInternal and SetPoint.
		/// </summary>
		protected void ProjTmpInfoClear()
		{
			m_ProjInfo.ProjTmpInfoClear();
            _ps_shared_values.Clear();
		}
		#endregion

		#region StartCalc
		/// <summary>
		/// Entry point of the core's calculation thread. The current thread and its id are recorded
		/// first so StopCalc can wait for this thread and can tell when it is being called from it.
		/// </summary>
		protected void StartCalcThreadFunc()
		{
			//Local thread data
			_ClientThread = Thread.CurrentThread;
			_ClientThreadId = Thread.CurrentThread.ManagedThreadId;

			//Thread logic
			StartCalcInternal();

			// Runs only after StartCalcInternal has left its loop.
			Application.ExitThread();
		}

		//передача рабочей точки в расчет
		public void SetPoint(CalcPointData nmppToCalc, int iterationIndex, int callIndex, bool isLastPointOnIteration)
		{
			// Same lock that StartCalcInternal takes when it picks the next point, so a point is
			// never half set up when the loop reads it.
			lock (_objPointSetupLock)
			{
                _specialModelIsLastPointOnIteration = isLastPointOnIteration;
                nmppToCalc.p.IsPointInWork = true;
				// The ready flag is cleared here and set again by FillProtocol after this point's
				// results are published, so IsReadyForCalc is false while a point is in work.
				_bIsReadyForCalcFlag = false;
				_callIndex = callIndex;
				_iterationIndex = iterationIndex;
				InData = nmppToCalc.input;

                //В том случае, если расчет был прерван терминированием, очищаем параметростудию, чтобы она содержала только новую рабочую точку
				if (m_ProjInfo.ParamStudioProtocol.Count > 0)
				{
					// Leftover entries mean the previous point was never cleared, for example
					// after termination; removing them keeps exactly one working point in the
					// protocol.
					m_ProjInfo.ParamStudioProtocol.Clear();
                    _ps_shared_values.Clear();
                }
                //передача входных и allInOut данных
                _ps_shared_values = m_ProjInfo._ps_shared_values.Clone();

                //добавление входных параметров
                nmppToCalc.p.UniqName = Guid.NewGuid().ToString("N");
				// The point is given a fresh 32-digit GUID name (format "N", no hyphens) before
				// being added as the single working point.
				m_ProjInfo.ParamStudioProtocol.Add(nmppToCalc.p);
			}
		}

		/// <summary>
		/// Deletes each listed temp directory, skipping null or empty entries and ignoring deletion
		/// errors. The parent of the first entry processed without error is taken as the root. If
		/// that root is then removed as empty, the project's calc temp root is removed too when
		/// empty. Example: entries "...\calc\p1" and "...\calc\p2" give root "...\calc". A null
		/// list does nothing.
		/// </summary>
		public static void ClearCurrentPointFilesTmpDirs(List<string> currentPointFilesTmpDirs, string projFilePath)
		{
			if (currentPointFilesTmpDirs == null)
				return;
			string currenPointFilesTmpRootDir = null;
			foreach (var currentPointFilesTmpDir in currentPointFilesTmpDirs)
			{
				if (string.IsNullOrEmpty(currentPointFilesTmpDir))
					continue;
				try
				{
					if (Directory.Exists(currentPointFilesTmpDir))
						nmPath.DirectoryDelete(currentPointFilesTmpDir, true);
					if (currenPointFilesTmpRootDir == null)
						currenPointFilesTmpRootDir = Path.GetDirectoryName(currentPointFilesTmpDir);
				}
				catch (Exception)
				{
				}
			}
			if (!string.IsNullOrEmpty(currenPointFilesTmpRootDir) && DeleteDirIfEmpty(currenPointFilesTmpRootDir))
			{
				var calcTmpRootDir = GetCalcTmpRootDir(projFilePath); 
				DeleteDirIfEmpty(calcTmpRootDir);
			}
		}

		//очистка точки
		private void ParamPointClear(bool forceClearCurrentPointFilesTmpDir = false)
		{
			//очистка параметростудии, исключить возможность два раза прибавить параметры
			lock (_objPointSetupLock)
			{
				if (m_ProjInfo.ParamStudioProtocol.Count == 0)
					return;
				// When the NoClearCurrentPointFilesTmpDir setting is on and no force is requested,
				// the directory is kept and only recorded in CurrentPointFilesTmpDirs, which
				// ClearCurrentPointFilesTmpDirs can delete later.
				if (NoClearCurrentPointFilesTmpDir && !forceClearCurrentPointFilesTmpDir)
				{
					AddToLog("ParamPointClear. NoClearCurrentPointFilesTmpDir && !forceClearCurrentPointFilesTmpDir");
					CurrentPointFilesTmpDirs.Add(GetCurrentPointFilesTmpDir());
				}
				else
				{
					AddToLog("ParamPointClear. ClearCurrentPointFilesTmpDir");
					ClearCurrentPointFilesTmpDir();
				}
				m_ProjInfo.ParamStudioProtocol.Clear();
			} //lock (_objPointSetupLock)
		} //ParamPointClear(bool clearDirs = false)

		//остановка работы потока в целом
		public bool StopCalcFlag
		{
			get
			{
				return _bStopCalcFlag;
			}
		}

		/// <summary>
		/// Requests the loop to stop; StartCalcInternal checks _bStopCalcFlag at the top of each
		/// pass. A pending termination first unlocks the breaker so the loop is not held by it.
		/// </summary>
		public void StopCalc(bool wait)
		{
			if (m_bIsTerm == true)
			{
				m_pmBraker.UnLock();
				m_bIsTerm = false;
			}

			_bStopCalcFlag = true;
			var nClientThis = Thread.CurrentThread.ManagedThreadId;
			if (wait)
			{
				//ждем, когда поток остановится, необходимо для пересоздания потока
				if (_ClientThread != null && nClientThis != _ClientThreadId)
				{
					while (_ClientThread.ThreadState != System.Threading.ThreadState.Stopped)
						nmThreadHlpr.WaitMSec(50);
				}
			}
		}
		#endregion

		/// <summary>
		/// Requires both a running core and the flag set by FillProtocol.
		/// </summary>
		public bool IsReadyForCalc
		{
			get
			{
				return IsRunning && _bIsReadyForCalcFlag;
			}
		}

		public string CoreName
		{
			get { return _sCoreName; }
			set { _sCoreName = value; }
		}

		public nmProjInfo.nmCPUDef CpuDef
		{
			get { return _cpuDef; }
			set { _cpuDef = value; }
		}

		/// <summary>
		/// Restores the current call's state for this core from its cache folder. Temp project data
		/// is cleared first so only cached values remain. _cacheLoaded records success;
		/// StartCalcInternal uses it to skip filling from the parametric study once. Returns false
		/// when no cache folder is found.
		/// </summary>
		bool LoadCache()
		{
			// Logs an assertion rather than throwing when there is no project or project path; the
			// following calls still use m_ProjInfo.
			AddToLogAssertIf("LoadCache. Нет проекта или не указан путь к проектному файлу - как определить путь к кэшу?", m_ProjInfo == null || string.IsNullOrWhiteSpace(m_ProjInfo.ProjFilePath));
		    ProjTmpInfoClear();

		    var cacheFolder = nmProjInfo.iosoCache.FindCoreCache(m_ProjInfo.ProjFilePath, CoreNumber);
		    if (cacheFolder != null)
		    {
		        var loaded = nmProjInfo.iosoCache.LoadCurrentCall(m_ProjInfo, cacheFolder, m_Log);
                m_ProjInfo.ProjTransferParamsFill(0,-1);
		        _cacheLoaded = loaded;
		        return _cacheLoaded;
		    }

		    _cacheLoaded = false;
            return _cacheLoaded;
		}

		void ClearCache()
		{
			var path = nmProjInfo.iosoCache.FindCoreCache(m_ProjInfo.ProjFilePath, CoreNumber);
			if (path == null)
				return;
			nmPath.DirectoryDelete(path, true);
		}

		/// <summary>
		/// Uses an existing cache folder for this core when found; otherwise builds a path from
		/// CallIndex and CoreNumber, then hands it to the client.
		/// </summary>
		void InitClientCache()
		{
			var cacheFolder = nmProjInfo.iosoCache.FindCoreCache(m_ProjInfo.ProjFilePath, CoreNumber) ?? nmProjInfo.iosoCache.getCacheCorePath(m_ProjInfo.ProjFilePath, CallIndex, CoreNumber);
            m_nClnt.Init(cacheFolder);
        }


        /// <summary>
        /// Returns the point rebuilt from the cache, paired with the current InData. Returns null
        /// when there are no input parameters or the protocol point could not be filled.
        /// </summary>
        public CalcPointData LoadCachedPoint()
		{
		    // @cache mechanism
		    LoadCache();
		    lock (m_ProjInfo.TmpProjInfo)
				if (m_ProjInfo.TmpProjInfo.InParams == null || m_ProjInfo.TmpProjInfo.InParams.Count == 0)
					return null;
				else
                {
					bool bIsPointFilled, needFillPointString;
					nmProjInfo.nmProtocolPoint pp = m_ProjInfo.ProtocolFillFromTmpProjInfo(out bIsPointFilled, out needFillPointString);
					if (!bIsPointFilled) return null;
					CalcPointData pd = new CalcPointData(InData, pp);
					return pd;
				}

		}

		/// <summary>
		/// A positive tracker is treated as a start tick count and has the current ticks
		/// subtracted. Example: 1000 with Now at 1500 becomes -500. Because the result is no longer
		/// positive, a second call leaves it unchanged. A null model is ignored.
		/// </summary>
		private void StopModelTimeTicksTracker(nmProjInfo.nmModelInfo m)
		{
			if (m == null)
				return;
			if (m.TimeTicksTracker > 0)
				m.TimeTicksTracker -= DateTime.Now.Ticks;
		}

		private void StopModelTimeTicksTracker(string modelName)
		{
			StopModelTimeTicksTracker(m_ProjInfo.Models[modelName]);
		}

        //запуск вычислений, бесконечный цикл считает массив расчетных точек, после выполнения последней ждет, пока не дадут новый массив расчетных точек (или не закроют приложение)
        protected void StartCalcInternal()
		{
			bool bNextPoint = false;
			try
			{
				// Setup before the loop: temp data and model flags are cleared, and shared values
				// are cloned from the project so the first point starts from the project's values.
				ProjTmpInfoClear();
                _modelSafedFiles.Clear();
		        AddToLog("ModelFlagsClear, " + CoreName);
				m_ProjInfo.ModelFlagsClear();
                //передача входных и allInOut данных
                _ps_shared_values = m_ProjInfo._ps_shared_values.Clone();
                
                //перевод соединений в безопасный режим
                nmNetworkTools.COMNtwrkHlprClassSingleton.ReBuildConnectionsShortID();


				// Each pass: honour a stop request, pick the next point or sleep 50 ms, run the
				// models, collect results or clear the point, then stop when an immediate abort
				// was requested.
				while (true)
				{
					//закрыли приложение, выходим
					if (_bStopCalcFlag == true)
					{
						// A stop request breaks the calculation silently and resets the flag, so
						// the same core can be started again later.
						AddToLog("StartParamCalc: микроядро закончило расчет");
						DoVerbBreakInternal(true);
						_bStopCalcFlag = false;
						break;
					}

					try
					{
						//Массив с расчетными точками пуст, останавливаем вычисления
						lock (_objPointSetupLock)
						{
							// A loaded cache supplies the point for exactly one pass; the flag is
							// cleared so later passes read from the parametric study.
							if (_cacheLoaded)
							{
								bNextPoint = true;
							    _cacheLoaded = false;
							}
                            else
							{
                                bNextPoint = true;
								// False from the fill means no point is queued yet; the loop then
								// idles instead of running models.
								if (!m_ProjInfo.ProjInParamsFillByParametricStudio(0, _callIndex))
								{
									bNextPoint = false;
								}
							}
						} //lock (_objPointSetupLock);
					}
					catch (Exception ex)
					{
						var nmE = new nmException(ex);
						string strMessage = null;
						if (nmE.CaptionText == "")
							nmE.CaptionText = nmMUISupport.nmMainCtlGenErrCaption;
						// Code -1 goes through the abnormal-point dialog. The answer is only
						// logged and the loop continues either way; other errors show a message
						// box with the stack trace.
						if (nmE.Code == -1)
						{
							strMessage = ex.Message + "\r\n" + nmMUISupport.nmMainCtlErr6;

							if (ConfirmAbnormalPointRetVals.Yes == DialogConfirmAbnormalPoint(nmE.Code, nmE.CaptionText, strMessage, nmE.ModelName, nmE.FileName, nmE.ParamName, nmE.RefPoint))
							{
								AddToLog("StartParamCalc: NM_ERR_CANNOT_CONVERT_DATA. ConfirmAbnormalPointRetVals.Yes");
							}
							else
							{
								AddToLog("WARNING! StartParamCalc: NM_ERR_CANNOT_CONVERT_DATA, ret != ConfirmAbnormalPointRetVals.Yes. Непонятно, что здесь должно быть, раньше обрабатывалось только true (до перехода на ConfirmAbnormalPointRetVals)");
							}
						}
						else
						{
							strMessage = nmMUISupport.nmMainCtlRunModelErr + ex.Message.ToString() + " stack: " + ex.StackTrace;
							ShowMessageBoxErr(strMessage, nmMUISupport.nmMainCtlRunModelErrCaption);
						}
						AddToLog(strMessage, ex);
					} //try catch
					if (!bNextPoint)
					{
						nmThreadHlpr.WaitMSec(50);
						continue;
					}
					AddToLog("");
					AddToLog("*********************************************************************");
					AddToLog(string.Format("New iteration. IterationIndex = {0}, CallIndex = {1}", _iterationIndex, _callIndex));
                    
					// A true result from RaiseBeforeRunModels ends the loop through a silent
					// break.
					if (RaiseBeforeRunModels(_callIndex))
					{
						AddToLog("StartParamCalc: RaiseBeforeRunModels == false");
						DoVerbBreakInternal(true);
						break;
					}
                    

                    AddToLog("Before StartCalcPointLimitTimer");
					// Per-point state is reset before running: iteration-end and
					// terminate-after-end flags, safe files, and a fresh AditionalInfo that
					// collects model timings for this point.
					isCalcIterEnd = false;
					m_bTermAfterCalcEnd = false;
                    _modelSafedFiles.Clear();
                    
                    _info = new nmProjInfo.nmProtocolPoint.AditionalInfo();
                    StartCalcPointLimitTimer();

					// A failed run ends the loop only when the point is not abnormal. An abnormal
					// point continues so its crash data can still be published through
					// FillProtocol.
					if (!RunNextModels() && !isAbnormal)
					{
						AddToLog("StartParamCalc: RunNextModels == false");
						DoVerbBreakInternal(true);
						break;
					}
					StopCalcPointLimitTimer();
					WaitCalc(50);

					RaiseAfterRunModels();

					// Terminating here passes false so the working point is kept; results are
					// collected and the point is cleared further down.
					if (m_bTermAfterCalcEnd)
					{
						TerminateAllModels(false);//чтобы идти по порядку будем удалять модель только после проверки на условие и сбора результатов
					}

					AddToLog("StartCalcInternal. Clear model run status and call OnCalcModel event " + (isAbnormal?" and unlock connections (abnormal).":"(normal)."));
					// Models still marked Started are closed out: their finish time is stored in
					// _info, the state is reset and OnCalcModel is raised. For an abnormal point,
					// connections are also unlocked for every model, started or not.
					foreach (nmProjInfo.nmModelInfo model in m_ProjInfo.Models)
					{
						if (nmProjInfo.iosoModelCalculationState.Started == model.CalculationState)
						{
							lock (_info)
							{
								if (_info.Models.ContainsKey(model.ID))
								{
									_info.Models[model.ID].Finish = nmSharedConst.DateTimeExtension.NowUTC(default(DateTime));
								}
								else
								{
									AddToLog(String.Format("WARNING! StartCalcInternal. Ядро: '{0}'. Mодель: '{1}', id: {2} не найдена в списке _info.Models.", CoreName, model.Name, model.ID));
								}
							}
							model.CalculationState = nmProjInfo.iosoModelCalculationState.None;
							RaiseOnCalcModel((int)model.ID);
						}
					    if (isAbnormal)
					    {
					        ModelConnectionUnlock(m_ProjInfo.Models[model.ID]);
					    }
					}

				// Results are published only when neither a stop nor an immediate abort is
				// pending, and either no termination was requested or the point is abnormal. An
				// empty protocol publishes nothing.
				if (!_bStopCalcFlag && !m_pmBraker.IsAbortImmediately)
				{
						if (!m_bTermAfterCalcEnd || isAbnormal)
						{
							if (m_ProjInfo.ParamStudioProtocol.Count > 0)
							{
								FillProtocol(0);
								bNextPoint = false;
							}
						}
				}
					// After a requested termination the point and model flags are cleared here,
					// because FillProtocol may not have run.
					if (m_bTermAfterCalcEnd)
					{
						ParamPointClear();
						m_ProjInfo.ModelFlagsClear();
					}
					m_bTermAfterCalcEnd = false;
				    isAbnormal = false;
				    if (m_pmBraker.IsAbortImmediately)
					{
						DoVerbBreakInternal(true);
						AddToLog("Iteration finished (m_pmBraker.IsAbortImmediately)");
						AddToLog("*********************************************************************");
						AddToLog("");
						break;
					}

					AddToLog("nmThreadCoreCls. Iteration finished");
					AddToLog("*********************************************************************");
					AddToLog("");

				} //while (true)
			} //try
			catch (Exception ex)
			{
				AddToLog("StartCalcInternal", ex);
			}
			finally
			{
				try
				{
					// Any connection process counts still held when the loop ends are returned to
					// the per-connection pools. A return that would exceed the maximum is cut down
					// and logged as an assertion. Example: max 4, free 3, need 2 gives 5 > 4, so
					// need becomes 1 and free ends at 4.
					if (ModelsConnectionLockCounters.Count > 0)
					{
						nmProjInfo.nmProjInfoCls.AddToLog("[ModelProcessesUnlocks]. Patch by lock counter. Need unlock:  " + ModelsConnectionLockCounters.Count.ToString());
					}
					foreach (var qq in ModelsConnectionLockCounters)
					{ // unlock all not unlocked
						var modelInfo = m_ProjInfo.Models[(uint)qq.Key];
						var processes = m_ProjInfo.ModelsProcesses.List[qq.Key];
						var processesCurrent = ModelsProcessesCurrent.List[qq.Key];
						foreach (var con in qq.Value)
						{
							string textLog;
							var connectionName = con.Key;
							var connectionPos = processesCurrent.Connections[connectionName];
							var maxFor = processes.ProcessesCount(m_ProjInfo.ModelsProcesses.MaxProcesses);
							var free = processesCurrent.Connections[connectionName].Processes;
							var need = con.Value;
							if (need != 0)
							{
								if (maxFor < free + need)
								{
									textLog = "StartCalcInternal. max: " + maxFor + "; now: " + free + "; val = " + need + "; "
											+ string.Format("{0}. Ret connection: {1}. Model({2}): {3}.",
												CoreName, connectionPos.Connection.Name, modelInfo.ID, modelInfo.Name);
									nmProjInfo.nmProjInfoCls.AddToLogAssertIf("[ModelProcessesUnlocks] " + textLog, true);
									need = maxFor - free;
								}
								processesCurrent.Connections[connectionName].Processes += need;
								modelInfo.connectionSettingsUID = null;
								textLog = string.Format("StartCalcInternal. {0}. Ret connection: {3}. Free processes: {4}. val: {5}. Model({1}): {2}.",
									CoreName, modelInfo.ID, modelInfo.Name, connectionPos.Connection.Name, connectionPos.Processes, need);
								nmProjInfo.nmProjInfoCls.AddToLog("[ModelProcessesUnlocks] " + textLog, true);
								nmProjInfo.nmProjInfoCls.AddToLog("Unlocks. " + textLog, false, ModelConnectionLogFileName);
							}

						}

					}
				}
				catch (Exception e)
				{
					nmProjInfo.nmProjInfoCls.AddToLog("[ModelProcessesUnlocks]. StartCalcInternal", e);
				}
				finally
				{
					// The counters are cleared even when the unlock loop threw, so a later run
					// does not return the same processes again.
					if (ModelsConnectionLockCounters.Count > 0)
					{
						nmProjInfo.nmProjInfoCls.AddToLog("[ModelProcessesUnlocks]. Clear lock counter:  " + ModelsConnectionLockCounters.Count.ToString());
						ModelsConnectionLockCounters.Clear();
					}
				}
			}
		}

		//ching updated protocol to visual core
		protected bool FillProtocol(int iProtocolPointIndex)
		{
			AddToLog(string.Format("ProtocolFillByParametricStudio: iProtocolPointIndex = {0}", iProtocolPointIndex));
			var f = new iosoMatchingResultCalcPoint();
			f.CoreNumber = CoreNumber;
            // The second argument is 0 for an abnormal point and -1 otherwise.
            f.cpp = m_ProjInfo.ProtocolFillByParametricStudio(iProtocolPointIndex, isAbnormal?0:-1);
		    f.cpp.CallIndex = CallIndex;

			// @cache mechanism
			if (m_ProjInfo._bUseAlreadyCountedPoints)
            {
				// Loop models and approximation-model users are left out of the reuse map. For
				// each other model the result is filed under a key built from its inputs; GetOrAdd
				// keeps the first result stored for a key. A model without inputs only logs an
				// assertion.
				foreach (var m in m_ProjInfo.Models)
				{
					if (m.isLoop)
						continue;
					if (m.ApproximationModel.Use)
						continue;
					var key = m_ProjInfo.GetModelInputsDataKey(f.cpp, m);
					if (nmProjInfo.nmModelSafeFileInfo.GetUniqNameNoInputArr() == key)
					{
						AddToLogAssertIf(string.Format("ParamProtocolUpdate. Модель \"{0}\" не имеет входных параметров или файлов. Непонятно, как обрабатывать.", m.Name), true);
					}
					else
						ModelInputProtocolMap.GetOrAdd(m.ID,
							modelId => new ConcurrentDictionary<string, iosoMatchingResultCalcPoint>())
							.GetOrAdd(key, f);

				}
            }

			f.cpp.Protocol.Crash = _abnormal;
			// The collected info is attached under its lock and then replaced by a fresh object,
			// so the published point keeps its own timings.
			lock (_info) { f.cpp.Protocol.Info = _info; }
			_info = new nmProjInfo.nmProtocolPoint.AditionalInfo();
			isAbnormal = false;
			RaiseOnParamProtocolUpdate(f.cpp);


			//очищаем точку
			ParamPointClear();
			m_ProjInfo.ModelFlagsClear();

            ClearCache();
            //готов к расчетам
            _bIsReadyForCalcFlag = true;
			return true;
		}

		protected bool CheckLicenseLimit(bool bTask)
		{
			return true;
		}

        //полное уничтожение всех процессов с согласованием всех возможных вопросов по этому поводу
        protected void TerminateAllModels(bool paramPointClear, bool bSendAbnormalEvent = true, bool wait = true, bool ignoreTerminateAllModelsRuningOnDestroyEngine = false)
		{
            AddToLog("TerminateAllModels begin");
            if (m_bTerminateAllModelsRuning) //защищает от возникновения бесконечного цикла, когда вызывается terminateAll а внутри этой процедуры в одной из моделей обнаруживается ошибка
			{
				AddToLog("WARNING! TerminateAllModels - попытка повторного вызова.");
				return;
			}
			if (m_nClnt == null)
			{
				AddToLog("WARNING! TerminateAllModels: m_nClnt does not exists.");
				return;
			}
			m_bTerminateAllModelsRuning = true;
			lock (TerminateAllModelsLock)
			{
				try
				{
					DestroyEngines(bSendAbnormalEvent, wait, ignoreTerminateAllModelsRuningOnDestroyEngine);
                }
				catch
				{
					AddToLog("TerminateAllModels ERROR!");
				}
				// The iteration is marked ended and the reentrancy flag released even when
				// destroying engines failed.
				isCalcIterEnd = true;
				m_bTerminateAllModelsRuning = false;

				if (paramPointClear)
				{
					AddToLog("TerminateAllModels->ParamPointClear");
					ParamPointClear();
				}
			}
			// Raised outside the lock, after the guard flag is cleared.
			RaiseOnTerminateAllModels();
			AddToLog("TerminateAllModels end");
		}
		#region --- break
		//остановка сервера
		protected bool DoVerbBreakInternal(bool bSilent, bool all)
		{
			if (!ProjExists)
			{
				return true;
			}
			if (!IsRunning)
			{
				return true;
			}
			lock (oDoVerbBreakInternalLock)
			{
				AddToLog("DoVerbBreakInternal: Enter");
				// The breaker is held only while subscribers decide whether to cancel.
				m_pmBraker.Lock();
				bool bCancel = RaiseBeforeBreakCalculation(bSilent);
				m_pmBraker.UnLock();

				if (bCancel)
				{
					AddToLog("DoVerbBreakInternal: Cancel");
					return false;
				}

				// The calc type is reset before terminating, so IsRunning is already false for any
				// nested break call, which then returns early.
				m_CalcType = nmCalcType.None;
				lock (_runLocker)//чтобы дождаться пока обработаются файлы в вотчерах 
				{

					Terminate();

					if (!bSilent && m_ProjInfo.Type != nmProjInfo.nmProjDataExchangeType.SelfSubmodel)
					{
						AddToLog("DoVerbBreakInternal: Вычисления закончены, пришло " + m_iOutFilesCnt.ToString() + " файлов");
					}


					m_iOutFilesCnt = 0;
					RaiseAfterBreakCalculation(bSilent);
					if (all)
					{
						RaiseBreakCalculation();
					}
				}
			}


			// True when nothing set a calc type again while the break ran.
			return CalcType == nmCalcType.None;
		}


        /// <summary>
        /// Optionally shuts down all servers first. For projects other than SelfSubmodel it
        /// terminates all models with point clearing, no abnormal event and the reentrancy guard
        /// ignored. It then deletes the companion directory named after the current point's temp
        /// directory with a trailing "~", for example "...\p1~" for "...\p1", ignoring errors.
        /// Finally it ends any timeout dialog wait.
        /// </summary>
        public void Terminate(bool shutdownAllServers = false, bool wait = true)
        {
            if (shutdownAllServers && m_nClnt != null)
            {
                m_nClnt.ShutdownAllServers(false);
            }

            if (m_ProjInfo.Type != nmProjInfo.nmProjDataExchangeType.SelfSubmodel)
            {
                AddToLog("DoVerbBreakInternal before TerminateAllModels()");

                TerminateAllModels(true, false, wait, true);

                AddToLog("DoVerbBreakInternal after TerminateAllModels()");
            }

            //No multisubmodel search because this is workaround only for internal submodel usage.
            //Если бы здесь учитывалось несколько подрешателей, то и группа моделей имела бы другое имя, и ссылка была бы по id, а не по локальному пути.
            var currentPointFilesTmpDir = GetCurrentPointFilesTmpDir();
            if (!String.IsNullOrEmpty(currentPointFilesTmpDir))
            {
                currentPointFilesTmpDir += "~";
                if (Directory.Exists(currentPointFilesTmpDir))
                {
                    try
                    {
                        nmPath.DirectoryDelete(currentPointFilesTmpDir, true);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            BreakTimeoutDlgWaiting();
        }


        /// <summary>
        /// Break that does not raise BreakCalculation.
        /// </summary>
        protected bool DoVerbBreakInternal(bool bSilent)
		{
			return DoVerbBreakInternal(bSilent, false);
		}
		#endregion

		#endregion

	}
}
