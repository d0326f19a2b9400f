/*
 * Creates a core calculation object, attaches a handler to each of its notifications in the
 * constructor, and starts a parametric study run through Run, so everything raised during that run
 * comes back through these handlers. Most handlers only write begin and end lines to the main log.
 * In parallel mode, several handlers log notifications whose sender is a per-thread core and skip
 * the rest of their work, so only the main core's notifications go further. After a break, the
 * temporary compute directory may be deleted and the project protocol is synchronized. An abnormal
 * point is marked checked and answered with a retry. Locking and clearing the log are fanned out
 * to four logs so they stay in step.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Windows7.DesktopIntegration;
using iosoLog;
using nmMUISupport = nmMUI.nmMUISupport;
using nmNetworkTools;
using nmOptimizerLib;
using nmProjInfo;
using nmShared;
using nmShared2;
using nmSharedConst;
using nmTextView;
using nmThreadCore;
using nmWinControls;

namespace nmCore
{
	public class iosoCoreWrapper
	{
		#region Ключовые поля и свойства

		/// <summary>
		/// Core owned by this wrapper. ProjInfo and ProjectMode are read from it on every call, so
		/// they reflect its current state.
		/// </summary>
		private nmCoreCls _core = new nmCoreCls();
		/// <summary>
		/// Wrapper log bound to the main log file. Every AddToLog helper below writes through it.
		/// </summary>
		protected iosoLog.nmLog _log = new iosoLog.nmLog(nmLogFileName.Main);

		/// <summary>
		/// Handlers are attached here, before Run can be called, so notifications raised during a
		/// run reach this wrapper.
		/// </summary>
		public iosoCoreWrapper()
		{
			//Подписываемся на все оповещения при работе МК

			_core.BeforeBreakCalculation += new nmCoreEventHandler_BeforeBreakCalculation(_core_BeforeBreakCalculation);
			_core.AfterBreakCalculation += new nmCoreEventHandler_AfterBreakCalculation(_core_AfterBreakCalculation);

			_core.OnContinueCalculation += new nmCoreEventHandler_OnContinueCalculation(_core_OnContinueCalculation);
			_core.OnTerminateAllModels += new nmCoreEventHandler_OnTerminateAllModels(_core_OnTerminateAllModels);
			_core.BeforeRunModels += new nmCoreEventHandler_BeforeRunModels(_core_BeforeRunModels);
			_core.AfterRunModels += new nmCoreEventHandler_AfterRunModels(_core_AfterRunModels);
			_core.RecommendedPointsUpdate += new nmCoreEventHandler_RecommendedPointsUpdate(_core_RecommendedPointsUpdate);
			_core.ConfirmAbnormalPoint += new nmCoreEventHandler_ConfirmAbnormalPoint(_core_ConfirmAbnormalPoint);
			_core.OnInitModel += new nmCoreEventHandler_OnInitModel(_core_OnInitModel);
			_core.OnRunModel += new nmCoreEventHandler_OnRunModel(_core_OnRunModel);
			_core.OnCalcModel += new nmCoreEventHandler_OnCalcModel(_core_OnCalcModel);
			_core.OnNetworkErrorBreak += new nmCoreEventHandler_OnNetworkErrorBreak(_core_OnNetworkErrorBreak);

			_core.BeforeParamCalculation += new nmCoreEventHandler_BeforeParamCalculation(_core_BeforeParamCalculation);
			_core.OnParamProtocolUpdate += new nmCoreEventHandler_OnParamProtocolUpdate(_core_OnParamProtocolUpdate);

			_core.OnServerTimeout += new nmCoreEventHandler_OnServerTimeout(_core_OnServerTimeout);
			_core.OnCheckCalcModuleVersions += new nmCoreEventHandler_OnCheckCalcModuleVersions(_core_OnCheckCalcModuleVersions);
			_core.BeforeCheckPing += new nmCoreEventHandler_BeforeCheckPing(_core_BeforeCheckPing);
			_core.AfterCheckPing += new nmCoreEventHandler_AfterCheckPing(_core_AfterCheckPing);
			_core.OnCoresStartStopStatusChange += new nmCoreEventHandler_OnCoresStartStopStatusChange(_core_OnCoresStartStopStatusChange);
		}

		public void Run()
		{
			// Starts the parametric study on the core with a null first argument and both flags
			// false.
			_core.DoVerbParametricStudioRun(null, false, false);
		}

		nmProjInfoCls ProjInfo { get { return _core.ProjInfo; } }

		/// <summary>
		/// Combined with a check that the sender is a thread core, this separates per-thread
		/// notifications from the main core's own.
		/// </summary>
		bool IsParallelMode { get { return nmProjectMode.Parallel == _core.ProjectMode; } }

		/// <summary>
		/// Maps a sender to its CPU definition through the thread core class.
		/// _core_OnTerminateAllModels allows for a null result.
		/// </summary>
		nmCPUDef CpuDefFromObject(object sender)
		{
			return nmThreadCoreCls.CpuDefFromObject(sender);
		}

		#region LogIsLocked
		/// <summary>
		/// The getter reads only the wrapper's log. The setter pushes the same value to the wrapper
		/// log, the core, project info and the shared log.
		/// </summary>
		public bool LogIsLocked
		{
			get { return _log.Locked; }
			set
			{
				_log.Locked = value;
				_core.LogIsLocked = value;
				nmProjInfoCls.LogIsLocked = value;
				SharedLog.LogIsLocked = value;
			}
		}

		/// <summary>
		/// Clears the same four logs that LogIsLocked controls.
		/// </summary>
		void ClearLog() { _log.Clear(); _core.ClearLog(); nmProjInfoCls.ClearLog(); SharedLog.ClearLog(); }
		void AddToLog(string sStr) { _log.Add(sStr, (string)null); }
		/// <summary>
		/// The assert flag is passed straight to the log, so the entry is asserted only when it is
		/// true.
		/// </summary>
		void AddToLogAssertIf(string sStr, bool assert) { _log.Add(sStr, assert); }
		void AddToLogAssert(string sStr) { AddToLogAssertIf(sStr, true); }
		/// <summary>
		/// Logs the message together with the exception. It asserts by default unless the caller
		/// passes false.
		/// </summary>
		void AddToLog(string msg, Exception e, bool assert = true) { _log.Add(msg, e, assert); }
		#endregion

		#endregion

		#region Обработчики оповещений от МК

		/// <summary>
		/// For the main core this handler never cancels, because bCancel is always reset to false.
		/// A thread core in parallel mode returns early and leaves the caller's value untouched.
		/// </summary>
		void _core_BeforeBreakCalculation(object sender, bool bSilent, ref bool bCancel)
		{
			if (IsParallelMode && (sender is nmThreadCoreCls))
			{
				AddToLog("_core_BeforeBreakCalculation: sender is nmThreadCoreCls (не обрабатывается)"); return;
			}

			AddToLog("_core_BeforeBreakCalculation: begin");

			bCancel = false;

			AddToLog("_core_BeforeBreakCalculation: end");
		}

		void _core_AfterBreakCalculation(object sender, bool bSilent)
		{
			if (IsParallelMode && (sender is nmThreadCoreCls))
			{
				AddToLog("_core_AfterBreakCalculation: sender is nmThreadCoreCls при параллельном расчете (не обрабатывается)"); return;
			}


			// Cleanup runs only when the sender is the main core itself and the core has
			// NoClearCurrentPointFilesTmpDir set. A failed delete is logged and does not stop the
			// protocol sync below.
			if ((sender == _core) && (_core.NoClearCurrentPointFilesTmpDir))
			{
				// The temporary root directory is derived from the project file path.
				string sCompTmpRootDir = iosoPath.GetCalcTmpRootDir(ProjInfo.ProjFilePath);

				if (Directory.Exists(sCompTmpRootDir))
				{
					try { nmPath.DirectoryDelete(sCompTmpRootDir, true); }
					catch (Exception e)
					{
						AddToLog("_core_AfterBreakCalculation. Unable to delete temporary compute directory:\r\n" + sCompTmpRootDir, e);
					}
				}
			}

			// Synchronization has its own try block, so an exception is logged and not passed back
			// to the core.
			try
			{
				AddToLog("_core_AfterBreakCalculation: begin");

				ProjInfo.SynchronizeProtocol();

				AddToLog("_core_AfterBreakCalculation: end");
			}
			catch (Exception e)
			{
				AddToLog("m_Core_AfterBreakCalculation", e);
			}
		}

		void _core_OnContinueCalculation(object sender)
		{
			AddToLog("_core_OnContinueCalculation: begin");


			AddToLog("_core_OnContinueCalculation: end");
		}

		void _core_OnTerminateAllModels(object sender, TerminateAllModelsReasons reason)
		{
			AddToLog("_core_OnTerminateAllModels: begin");

			// The CPU is looked up, but no case of the switch below takes any action, so for every
			// reason the handler only writes its log lines.
			nmCPUDef cpu = CpuDefFromObject(sender);

			if (null != cpu)
			{
				switch (reason)
				{
					case TerminateAllModelsReasons.Abnormal:
						break;
					case TerminateAllModelsReasons.StopComputation:
						break;
					case TerminateAllModelsReasons.TermForRestart:
						break;
				}
			}


			AddToLog("_core_OnTerminateAllModels: end");
		}

		void _core_BeforeRunModels(object sender, nmCalcType enmCalcType, int iCallNum, int optimRetPointCount, ref bool bCancel)
		{
			try
			{
				// The sender is named by its CoreName when it is a thread core, otherwise as
				// MainCore.
				AddToLog("_core_BeforeRunModels: begin. Sender: " + ((sender is nmThreadCoreCls) ? ((nmThreadCoreCls)sender).CoreName : "MainCore"));

				// Cleared first, so the models run unless something later in this block throws.
				bCancel = false;


				if (IsParallelMode && (sender is nmThreadCoreCls))
				{
					AddToLog("_core_BeforeRunModels: sender is nmThreadCoreCls");
					CpuDefFromObject(sender);
				}
				else if (nmCalcType.Task == enmCalcType)
				{
				}

			}
			catch (Exception e)
			{
				// The exception is logged and then rethrown to the core. In that case the end line
				// below is not written.
				AddToLog(nameof(_core_BeforeRunModels), e);

				throw e;
			}

			AddToLog("_core_BeforeRunModels: end");
		}

		void _core_AfterRunModels(object sender)
		{
			AddToLog("m_Core_AfterRunModels: begin");


			// Thread-core senders in parallel mode get an extra log line. Both paths then write
			// the same end line.
			if (IsParallelMode && (sender is nmThreadCoreCls))
			{
				AddToLog("_core_AfterRunModels: sender is nmThreadCoreCls (не обрабатывается)");
			}
			AddToLog("_core_AfterRunModels: end");
		}

		void _core_RecommendedPointsUpdate(object sender, object objProtocolPoints)
		{
			AddToLog("_core_RecommendedPointsUpdate: begin");

			AddToLog("_core_RecommendedPointsUpdate: end");
		}

		/// <summary>
		/// Builds the abnormal-point message from the crash's model, description, ip, elapsed
		/// seconds and the current UTC time, plus a caption from its code. It then sets Checked on
		/// the caller's crash info through ref. It returns Retry in every case, even when this
		/// block fails, in which case Checked is left unchanged.
		/// </summary>
		ConfirmAbnormalPointRetVals _core_ConfirmAbnormalPoint(object sender, ref nmCrashInfo ci, string ip, int elapsedSeconds)
		{
			AddToLog("_core_ConfirmAbnormalPoint: begin");
			try
			{


				DateTime timeUTC = DateTimeExtension.NowUTC(default(DateTime));

				// The model is looked up by name in the project's models. Any exception here is
				// caught below, and Checked is then not set.
				nmCrashIncident.MakeAbnormalMessage(ProjInfo.Models[ci.ModelName], ci.Description, ip, elapsedSeconds, timeUTC);
				nmCrashIncident.MakeAbnormalCaption(ci.Code, ci.Caption);

				ci.Checked = true;
			}
			catch (Exception ex) { AddToLog(nameof(_core_ConfirmAbnormalPoint), ex); }

			AddToLog("_core_ConfirmAbnormalPoint: end");

			return ConfirmAbnormalPointRetVals.Retry;
		}

		void _core_OnInitModel(object sender, int iModelID, object additionalInfo)
		{
			AddToLog("_core_OnInitModel: begin iModelID = " + iModelID);

			AddToLog("_core_OnInitModel: end iModelID = " + iModelID);
		}

		void _core_OnRunModel(object sender, int iModelID, object additionalInfo)
		{
			AddToLog("_core_OnRunModel: begin iModelID = " + iModelID);

			AddToLog("_core_OnRunModel: end iModelID = " + iModelID);
		}

		void _core_OnCalcModel(object sender, int iModelID)
		{
			AddToLog("_core_OnCalcModel: begin iModelID = " + iModelID);

			// The finally block guarantees the end line is written.
			try
			{
			}
			finally { AddToLog("_core_OnCalcModel: end iModelID = " + iModelID); }
		}

		void _core_OnNetworkErrorBreak(object sender, int iModelID, int iErrCode, string sErrStr)
		{
			AddToLog("_core_OnNetworkErrorBreak: begin iModelID = " + iModelID);
			try
			{
				// Thread-core notifications in parallel mode return here, but the finally block
				// still writes the end line.
				if (IsParallelMode && (sender is nmThreadCoreCls))
				{
					AddToLog("_core_OnNetworkErrorBreak: sender is nmThreadCoreCls"); return;
				}

			}
			catch (Exception e) { AddToLog("_core_OnNetworkErrorBreak", e); }
			finally { AddToLog("_core_OnNetworkErrorBreak: end iModelID = " + iModelID); }
		}

		void _core_BeforeParamCalculation(object sender)
		{
			AddToLog("_core_BeforeParamCalculation: begin");

			try
			{
				if (IsParallelMode && (sender is nmThreadCoreCls))
				{
					AddToLog("_core_BeforeParamCalculation: sender is nmThreadCoreCls"); return;
				}

				// Fills a local task info with the protocol totals, for example 10 protocol points
				// with 4 not yet calculated gives Iterations 10 and IterationsDelta 4.
				nmTaskExecuteInfo ti = new nmTaskExecuteInfo();

				ti.Iterations = ProjInfo.ParamStudioProtocol.Count;
				ti.IterationsDelta = ProjInfo.GetParametricStudioNonCalculatedProtocolPointCount();
			}
			catch (Exception e)
			{
				// The error is flattened into one line holding the message and stack trace, and
				// logged through the plain string overload.
				string sMsg = "ERROR. m_Core_BeforeParamCalculation: " + e.Message + "\r\n" + e.StackTrace;
				AddToLog(sMsg);
			}
			finally { AddToLog("m_Core_BeforeParamCalculation: end"); }
		}

		void _core_OnParamProtocolUpdate(object sender, object objCalcProtocolPoint, string currentPointTmpSafeFilesDir)
		{
			AddToLog("_core_OnParamProtocolUpdate: begin");
			// The project lock for calculation-protocol changes is taken before any work and
			// released in finally with the same lock type. It is released even if the cast below
			// throws. Each null check reads ProjInfo afresh from the core.
			if (null != ProjInfo) ProjInfo.LockObject.Lock(nmProjInfoLockType.CoreCalcProtocolChange);
			try
			{
				nmCPUDef cpu = null;

				if (IsParallelMode)
				{
					// The CPU is looked up only in parallel mode; otherwise cpu stays null.
					cpu = CpuDefFromObject(sender);
				}

				// If the point is not an nmCalcProtocolPoint, this cast throws, and the exception
				// is caught and logged.
				nmCalcProtocolPoint cpp = (nmCalcProtocolPoint)objCalcProtocolPoint;



			}
			catch (Exception e) { AddToLog("_core_OnParamProtocolUpdate", e); }
			finally
			{
				if (null != ProjInfo) ProjInfo.LockObject.Unlock(nmProjInfoLockType.CoreCalcProtocolChange);
				AddToLog("_core_OnParamProtocolUpdate: end");
			}
		}

		//Возвращает true, если ожидать срабатывания таймаута не нужно. false - если следует спокойно ждать таймаута
		bool _core_OnServerTimeout(object sender, nmServerTimeoutWaiting stwController)
		{
			// Returns false for every sender and controller.
			return false;
		}

		bool _core_OnCheckCalcModuleVersions(object sender, OnCheckCalcModuleVersionsEventArgs e)
		{
			// Returns true for every version check.
			return true;
		}

		void _core_AfterCheckPing(object sender)
		{
		}

		void _core_BeforeCheckPing(object sender)
		{
		}

		/// <summary>
		/// Start and stop status updates, with their percent and message, are accepted and ignored.
		/// </summary>
		void _core_OnCoresStartStopStatusChange(object sender, int iPercent, string sMessage, string sCaption, bool bSetEndLine)
		{
		}
		#endregion
	}
}
