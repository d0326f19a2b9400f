/*
 * Stops a running calculation: it confirms with the user where needed, halts the optimizer and
 * each thread core, and then finishes the shutdown from a timer. DoVerbBreakInternal either defers
 * the break to the braker (m_pmBraker) or commits to stopping, and BreakAfterDialog supplies the
 * user's choice. Once stopping is committed, it starts _timerCalcStop, and _timerCalcStop_Elapsed
 * clears the core slots until none are left. It then tears down the service, cache and temporary
 * folders and raises the after-break and finished events. ProtocolFillFromOutOptData appends only
 * the not-yet-recorded optimizer points to the selected task's protocol.
 */
namespace nmCore
{
	using iosoLog;
	using norteNo;
	using nmNetworkTools;
	using nmOptimizerLib;
	using nmProjInfo;
	using nmMUI;
	using nmSharedConst;
	using nmShared;
	using nmThreadCore;
	using nmWinControls;
	using System;
	using Windows7.DesktopIntegration;
	using System.Drawing;
	using System.IO;
	using System.Threading;
	using System.Timers;
	using System.Windows.Forms;
	
	
	public partial class nmCoreCls
	{
		
		/// <summary>
		/// Asks whether to stop now or let the current step finish, and returns true only when the
		/// calculation was stopped immediately. The caller holds the braker lock when calling, and
		/// the Yes path and the fallback path both release it.
		/// </summary>
		private bool BreakAfterDialog(string question, string yes, string no)
		{
			// The final argument asks for a dialog that can also return something other than Yes
			// or No, which falls to the last branch.
			DialogResult dialogResult = ShowQuestionDlg(nmMUISupport.nmMainCtlStopRunCaption, question, yes, no, true);
			if (DialogResult.Yes == dialogResult)
			{
				// Yes defers the break: the braker aborts once the model run has finished, and
				// calculation resumes meanwhile.
				this.m_pmBraker.AbortAfter(ProgrammStatus.psAfterRunModel, ReturnVal.rvReturnFromFunc);
				this.m_pmBraker.UnLock();
				this.RaiseOnContinueCalculation();
				return false;
			}
			else
			{
				if (DialogResult.No == dialogResult)
				{
					// No stops at once; the cached completed points are moved into the task before
					// the optimizer stops so they are kept.
					nmProjInfoCls.AddToLog("BreakAfterDialog OK. Stop.", false, null);
					this._dispatcher.AnnounceStop();
					// Holding the protocol-update lock keeps the cache from being changed while it
					// is copied and cleared.
					lock (this.objThreadCoreArr_OnParamProtocolUpdate_Locker)
					{
						this.m_ProjInfo.Tasks.SelectedTask.CompletedPoints.AddRange(this._alCompletedPointsCache);
						this.alCompletedPointsCacheClear();
						this.DeleteInAMFile();
						this.m_pmBraker.AbortImmediately();
						this.StopOptimizer(nmOptimizerLib.nmOptimizer.StopContexts.Normal);
					}
					return true;
				}
				else
				{
					// Any other answer cancels the break and lets calculation continue unchanged.
					this.m_pmBraker.UnLock();
					return false;
				}
			}
		}
		
		/// <summary>
		/// Maps the flag to a mode: true means Silent and false means Normal.
		/// </summary>
		protected void DoVerbBreakInternal(bool silent)
		{
			this.DoVerbBreakInternal((silent ? nmMainVerbBreakModes.Silent : nmMainVerbBreakModes.Normal));
		}
		
		/// <summary>
		/// Logs the caller's stack trace, then runs the break as a non-user request.
		/// </summary>
		protected void DoVerbBreakInternal(nmMainVerbBreakModes breakMode)
		{
			AddToLog("DoVerbBreakInternal ENTER, STACK:");
			AddToLog(Environment.StackTrace);
			AddToLog("DoVerbBreakInternal ENTER, STACK end");
			this.DoVerbBreakInternal(breakMode, false);
		}
		
		/// <summary>
		/// Returns true when a stop was committed or there was nothing to stop. Returns false when
		/// the break was cancelled, deferred, rescheduled on another thread, or failed with an
		/// exception.
		/// </summary>
		protected bool DoVerbBreakInternal(nmMainVerbBreakModes breakMode, bool bUser)
		{
			// Reentrancy guard: a nested or concurrent call returns true without doing anything;
			// the flag is cleared in the finally block.
			if (this._DoVerbBreakInternal_Called)
			{
				return true;
			}
			this._DoVerbBreakInternal_Called = true;
			try
			{
				if (!this.ProjExists){
					AddToLog("WARNING! nmCoreCtl.DoVerbBreakInternal: !ProjExists");
					return true;
				}
				if (!this.IsRunning){
					AddToLog("WARNING! nmCoreCtl.DoVerbBreakInternal: !IsRunning");
					return true;
				}
				// A Normal break becomes Silent when external management is running without a
				// visible window, so no dialog is shown.
				if (nmMainVerbBreakModes.Normal == breakMode && lornetroExternalManagement.Started && !lornetroExternalManagement.Visible){
					breakMode = nmMainVerbBreakModes.Silent;
				}
				// If the protocol-update handler is running, this waits one second. If it is still
				// busy, the break is retried on a new thread after up to three more seconds.
				if (_ThreadCoreArr_OnParamProtocolUpdate_OnMessage_called)
				{
					AddToLog("WARNING! nmCoreCtl.DoVerbBreakInternal: waiting for ThreadCoreArr_OnParamProtocolUpdate_OnMessage finishing...");
					Thread.Sleep(1000);
					if(_ThreadCoreArr_OnParamProtocolUpdate_OnMessage_called)
					{
						AddToLog("WARNING! Timeout expired, try again.");
						// The retry thread calls this method again with the same arguments; this
						// call returns false at once.
						Thread th = new Thread(() => {
							if(_ThreadCoreArr_OnParamProtocolUpdate_OnMessage_called)
							{
								AddToLog("WARNING! Timeout2 expired, try again.");
								Thread.Sleep(3000);
							}
							DoVerbBreakInternal(breakMode, bUser);
						});
						th.Start();
						return false;
					}
				}
				AddToLog("nmCoreCtl.DoVerbBreakInternal: ok let's continue.");
				// Serializes breaks: everything from here on runs under oDoVerbBreakInternalLock.
				lock (this.oDoVerbBreakInternalLock)
				{
					this.AddToLog("DoVerbBreakInternal: Enter");
					// Subscribers to the before-break event can cancel it. The braker is locked
					// only while the event runs.
					this.m_pmBraker.Lock();
					bool cancel = this.RaiseBeforeBreakCalculation((uint)breakMode != 0U);
					this.m_pmBraker.UnLock();
					if (cancel)
					{
						this.AddToLog("DoVerbBreakInternal: Cancel");
						return false;
					}
					// A user break is recorded in m_bDoVerbUserBreak; the timer handler later uses
					// it to report a break to external management.
					bool userBreak = false;
					if (bUser)
					{
						userBreak = true;
						this.m_bDoVerbUserBreak = true;
					}
					
					
					if (this.TaskCalcIsRunning)
					{
						// AbsoluteForced only schedules an abort after the current model run,
						// unless an immediate abort is already pending. Silent matches neither
						// branch and goes straight to stopping.
						if (nmMainVerbBreakModes.AbsoluteForced == breakMode)
						{
							if (!this.m_pmBraker.IsAbortImmediately)
							{
								this.m_pmBraker.AbortAfter(ProgrammStatus.psAfterRunModel, ReturnVal.rvReturnFromFunc);
								return false;
							}
						}
						else 
						if (breakMode == nmMainVerbBreakModes.Normal)
						{
							// For a Normal break the braker stays locked while the dialog is
							// shown. BreakAfterDialog releases it on its Yes and fallback paths.
							this.m_pmBraker.Lock();
							try
							{
								try
								{
									// EOS projects stop immediately without asking.
									if (nmProjDataExchangeType.EOS == this.m_ProjInfo.Type)
									{
										this.m_pmBraker.AbortImmediately();
										this.m_pmBraker.UnLock();
										this.RaiseOnContinueCalculation();
									}
									else
									{
										// The taskbar shows a warning overlay and a paused state
										// while the user decides.
										FormFromControl(this.WindowOwner).SetTaskbarOverlayIcon(SystemIcons.Warning, string.Empty);
										FormFromControl(this.WindowOwner).SetTaskbarProgressState(Windows7Taskbar.ThumbnailProgressState.Paused);
										nmWindowsFormsExtensions.Status = nmMUISupport.LORNETRO_CalcStationStatus_Error;
										// The braker's current stage chooses the question.
										// psUnknown aborts immediately without asking, and
										// psAfterErrorRunModel shows an error and aborts.
										switch (this.m_pmBraker.GetCurStatus())
										{
											case ProgrammStatus.psBeforeRunModel:
												nmWindowsFormsExtensions.CalcStatusMessage = nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog1_Text;
												if (!this.BreakAfterDialog(nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog1_Text, nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog1_Yes_Text, nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog1_No_Text))
												{
													FormFromControl(this.WindowOwner).SetTaskbarOverlayIcon(null, string.Empty);
													FormFromControl(this.WindowOwner).SetTaskbarProgressState(Windows7Taskbar.ThumbnailProgressState.Normal);
													nmWindowsFormsExtensions.Status = nmMUISupport.LORNETRO_CalcStationStatus_Running;
													return false;
												}
												break;
											case ProgrammStatus.psAfterRunModel:
												nmWindowsFormsExtensions.CalcStatusMessage = nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog2_Text;
												if (!this.BreakAfterDialog(nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog2_Text, nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog2_Yes_Text, nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog2_No_Text))
												{
													FormFromControl(this.WindowOwner).SetTaskbarOverlayIcon(null, string.Empty);
													FormFromControl(this.WindowOwner).SetTaskbarProgressState(Windows7Taskbar.ThumbnailProgressState.Normal);
													nmWindowsFormsExtensions.Status = nmMUISupport.LORNETRO_CalcStationStatus_Running;
													return false;
												}
												break;
											case ProgrammStatus.psRunModel:
												nmWindowsFormsExtensions.CalcStatusMessage = nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog3_Text;
												// In LocalOptim mode the Yes text names the points
												// still to compute, for example 8 cores minus 3
												// completed points gives 5.
												if (!this.BreakAfterDialog(nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog3_Text, ((nmProjectMode.LocalOptim == this.m_ProjInfo.Mode) ? string.Format(nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog3_Yes_PM_Text, this.MaxCoreCountForComputation - this._alCompletedPoints.Count) : nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog3_Yes_NM_Text), nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog3_No_Text))
												{
													FormFromControl(this.WindowOwner).SetTaskbarOverlayIcon(null, string.Empty);
													FormFromControl(this.WindowOwner).SetTaskbarProgressState(Windows7Taskbar.ThumbnailProgressState.Normal);
													nmWindowsFormsExtensions.Status = nmMUISupport.LORNETRO_CalcStationStatus_Running;
													return false;
												}
												else
												{
													nmWindowsFormsExtensions.CalcStatusMessage = nmMUISupport.nmMain_dlgQuestion_BreakAfterDialog3_2_Text;
												}
												break;
											case ProgrammStatus.psUnknown:
												this.m_pmBraker.AbortImmediately();
												break;
											case ProgrammStatus.psAfterErrorRunModel:
												nmWindowsFormsExtensions.CalcStatusMessage = nmMUISupport.nmMainCtlStopRunMsg4;
												ShowMessageBoxErr(nmMUISupport.nmMainCtlStopRunMsg4, nmMUISupport.nmMainCtlStopRunCaption);
												this.m_pmBraker.AbortImmediately();
												break;
										}
										// If none of the branches led to an immediate abort, the
										// user chose to wait for the end of the iteration, so
										// nothing is stopped now.
										if (!this.m_pmBraker.IsAbortImmediately)
										{
											this.AddToLog("DoVerbBreakInternal: прерывание отложено пользователем на конец итерации");
											nmWindowsFormsExtensions.Status = nmMUISupport.LORNETRO_CalcStationStatus_Running;
											return false;
										}
									}
								}
								catch (Exception)
								{
								}
							}
							finally
							{
								// Runs on every exit from this block, including the deferred and
								// cancelled returns, and resets the taskbar progress and status
								// text.
								FormFromControl(this.WindowOwner).SetTaskbarProgressState(Windows7Taskbar.ThumbnailProgressState.Normal);
								nmWindowsFormsExtensions.CalcStatusMessage = "";
								nmWindowsFormsExtensions.Status = nmMUISupport.LORNETRO_CalcStationStatus_Running;
							}
						}
					}
					nmProjInfoCls.AddToLog("DoVerbBreakInternal: окончательно решено завершить расчет.", false, null);
					// The short sleep and DoEvents let pending UI messages be processed before the
					// dispatcher is told to stop.
					Thread.Sleep(100);
					Application.DoEvents();
					this._dispatcher.AnnounceStop();
					// A user break also refreshes the session id.
					if (userBreak)
					{
						this.UpdateSessionId();
					}
					lornetroExternalManagement.StopWaiting();
					// The optimizer and its input file are handled only for a task calculation.
					// Otherwise the parameter-study points are unmarked as in work.
					if (this.TaskCalcIsRunning)
					{
						this.AddToLog("DoVerbBreakInternal: останавливаем оптимизатор");
						this.DeleteInAMFile();
						this.StopOptimizer(nmOptimizerLib.nmOptimizer.StopContexts.Normal);
					}
					else
					{
						foreach (object item in this.m_ProjInfo.ParamStudioProtocol)
						{
							((nmProjInfo.nmProtocolPoint)item).IsPointInWork = false;
						}
					}
					// After the models are told to stop, the recalculation flag and the
					// calculation type are reset to their defaults.
					this.RaiseOnTerminateAllModels(null, TerminateAllModelsReasons.StopComputation);
					this._isPointRecalculation = false;
					this.m_CalcType = nmCalcType.Task;
					// The core array is shared with the timer handler, so both use
					// _arrCores_LocObject.
					lock (this._arrCores_LocObject)
					{
						nmThreadCoreCls[] cores = this._arrCores;
						if (cores != null)
						{
							this.RaiseOnCoresStartStopStatusChange(this, 0, nmMUISupport.csOnCoresStartStopStatusChange1_msg, nmMUISupport.csOnCoresStartStopStatusChange1_caption);
							// A null slot is logged and skipped; each non-null core receives
							// StopCalc(false).
							for (int i = 0; cores != null && i < cores.Length; i++)
							{
								nmThreadCoreCls tcore = null;
								try
								{
									tcore = cores[i];
								}
								catch
								{
									this.AddToLog("WARNING! DoVerbBreakInternal: try { tcore = arrCores[i]; }");
									break;
								}
								if (null == tcore)
								{
									this.AddToLog("WARNING! DoVerbBreakInternal: null == tcore");
								}
								else
								{
									this.RaiseOnCoresStartStopStatusChange(this, 0, string.Format(nmMUISupport.csOnCoresStartStopStatusChange2_msg, tcore.CoreName), nmMUISupport.csOnCoresStartStopStatusChange2_caption);
									tcore.StopCalc(false);
								}
							}
							// Stores whether the break is silent, using the same non-zero test as
							// the before-break event. The timer handler later passes it to the
							// after-break event.
							this._bSilent = (uint)breakMode != 0U;
							// The timer is started only if it is idle, and the handled flag is
							// cleared so its next tick does the cleanup. If there is no core
							// array, the timer is not started here.
							if (!this._timerCalcStop.Enabled)
							{
								this._timerCalcStop_Elapsed_already_handled = false;
								this._timerCalcStop.Start();
							}
						}
					}
					// Stops the dispatcher, passing 5000 and true.
					this._dispatcher.Stop(5000, true);
					return true;
				}
			}
			catch (Exception ex)
			{
				this.AddToLog("nmCoreCls.DoVerbBreakInternal", ex, true);
				return false;
			}
			finally
			{
				// Cleared on every exit, including exceptions and the rescheduled retry, so later
				// breaks can run.
				this._DoVerbBreakInternal_Called = false;
			}
		}
		
		/// <summary>
		/// Timer callback that finishes the break. It either polls again or, once finished, tears
		/// down everything and raises RaiseFinished.
		/// </summary>
		private void _timerCalcStop_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				lock (this._timerCalcStop_Elapsed_lock_object)
				{
					// The handled flag means one tick does the work per timer start; ticks that
					// arrive while it is set do nothing.
					if (!this._timerCalcStop_Elapsed_already_handled)
					{
						this._timerCalcStop_Elapsed_already_handled = true;
						this._timerCalcStop.Stop();
						this.AddToLog("_timerCalcStop_Elapsed before lornetroSf_ClientStopAll");
						// Network client state 1 is set before the cores are collected, and state
						// 0 is set at the very end.
						nmNtwrkClient.SetState(1);
						this.AddToLog("_timerCalcStop_Elapsed after lornetroSf_ClientStopAll");
						this.AddToLog("_timerCalcStop_Elapsed. Stop the cores...");
						lock (this._arrCores_LocObject)
						{
							if (this._arrCores != null)
							{
								for (int i = 0; i < this._arrCores.Length; i++)
								{
									nmThreadCoreCls core = this._arrCores[i];
									// Cores that have finished are logged as completed, their temp
									// folders are added to CurrentPointFilesTmpDirs, and their
									// slots are set to null. Running cores stay in place.
									if (null != core && !core.IsRunning)
									{
										this.LogSetCoreStatus(core.CoreName, nmMUISupport.LORNETRO_CalcStationStatus_Completed);
										this.AddToLog("_timerCalcStop_Elapsed. Core stopped: " + core.CoreName);
										this.CurrentPointFilesTmpDirs.AddRange(core.CurrentPointFilesTmpDirs);
										this._arrCores[i] = null;
									}
								}
							}
						}
						this.AddToLog("_timerCalcStop_Elapsed. Cores stopped.");
						// Only EOS projects wait for remaining active cores by restarting the
						// timer. Other project types finish now.
						if (GetActiveThreadCoreCount() > 0 && nmProjDataExchangeType.EOS == this.m_ProjInfo.Type)
						{
							if (!this._timerCalcStop.Enabled)
							{
								this._timerCalcStop_Elapsed_already_handled = false;
								this._timerCalcStop.Start();
							}
						}
						else
						{
							this.AddToLog("_timerCalcStop_Elapsed: gogogo.");
							lock (this._arrCores_LocObject)
							{
								// Dropping the whole array marks the end of the calculation's
								// cores.
								this._arrCores = null;
							}
							// Only non-EOS projects destroy the client object and set the
							// iteration-end flag.
							if (this.m_ProjInfo.Type != nmProjDataExchangeType.EOS)
							{
								this.DestroyClientObject();
								this.m_bIsCalcIterEnd = true;
							}
							if (null != this.m_ProjInfo)
							{
								if (this.m_ProjInfo.Type != nmProjDataExchangeType.EOS)
								{
									this.AddToLog("_timerCalcStop_Elapsed: вычисления закончены, пришло " + this.m_iOutFilesCnt.ToString() + " файлов");
								}
							}
							else
							{
								this.AddToLogAssert("_timerCalcStop_Elapsed. Почему здесь m_ProjInfo == null?!");
							}
							this.m_iOutFilesCnt = 0;
							this.StopService();
							this.StopCache();
							// The temp root is deleted recursively and any error is ignored.
							string tmpPath = nmModelSafeFileInfo.GetRootDirectoryTmpPath(false);
							if (Directory.Exists(tmpPath))
							{
								try
								{
									nmPath.DirectoryDelete(tmpPath, true);
								}
								catch (Exception)
								{
								}
							}
							string workPath = nmModelSafeFileInfo.GetRootDirectoryWorkPath();
							// The work root is removed only when it has no files or subfolders,
							// and the delete is non-recursive.
							if (Directory.Exists(workPath) && Directory.GetDirectories(workPath).Length == 0 && Directory.GetFiles(workPath).Length == 0)
							{
								try
								{
									nmPath.DirectoryDelete(workPath, false);
								}
								catch (Exception)
								{
								}
							}
							// Subscribers receive the silent flag that DoVerbBreakInternal stored.
							this.RaiseAfterBreakCalculation(this._bSilent);
							FormFromControl(this.WindowOwner).SetTaskbarOverlayIcon(null, string.Empty);
							FormFromControl(this.WindowOwner).SetTaskbarProgressState(Windows7Taskbar.ThumbnailProgressState.NoProgress);
							nmWindowsFormsExtensions.Status = nmMUISupport.LORNETRO_CalcStationStatus_Error;
							nmWindowsFormsExtensions.CalcStatusMessage = "";
							if(this._paramCalcThread != null)
							{
								AddToLog("_timerCalcStop_Elapsed before _paramCalcThread.Join");
								// Waits for the parameter calculation thread to end before
								// reporting the exit.
								this._paramCalcThread.Join();
								AddToLog("_timerCalcStop_Elapsed after _paramCalcThread.Join");
							}
							// A user or external break is reported as Break before the normal exit
							// message is sent.
							if (this.m_bDoVerbUserBreak)
							{
								lornetroExternalManagement.LastMessage = new lornetroExternalManagement.MessageInfo(lornetroExternalManagement.MessageCodes.Break, "Расчет остановлен пользователем или через внешнее управление.");
							}
							iosoExternalManagement2.Exit(lornetroExternalManagement.MessageCodes.Ok, "Расчет завершен.");
							AddToLog("_timerCalcStop_Elapsed before lornetroSf_None");
							// A one-second pause comes before the network state is reset to 0 and
							// the finished event is raised.
							Thread.Sleep(1000);
							nmNtwrkClient.SetState(0);
							AddToLog("_timerCalcStop_Elapsed after lornetroSf_None");
							this.RaiseFinished();
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.AddToLog("_timerCalcStop_Elapsed", ex, true);
			}
		}
		
		/// <summary>
		/// Subscribes the network-error handler. It should be paired with DeInitNtwrkEvents, which
		/// removes the same handler because delegates with the same target and method compare
		/// equal.
		/// </summary>
		protected void InitNtwrkEvents()
		{
			this._mainCoreManager.OnNetworkError += new OnNetworkErrorEventHandler(this._mainCoreManager_OnNtwrlErr);
		}
		
		protected void DeInitNtwrkEvents()
		{
			this._mainCoreManager.OnNetworkError -= new OnNetworkErrorEventHandler(this._mainCoreManager_OnNtwrlErr);
		}
		
		/// <summary>
		/// Appends the optimizer's calculated points that are newer than the protocol's last point.
		/// With revorg every point gets iteration 1.
		/// </summary>
		protected void ProtocolFillFromOutOptData(OptDataOut odoOutOptData, bool revorg)
		{
			this.AddToLog(string.Format("ProtocolFillFromOutOptData(revorg = {0}). Enter", revorg));
			// A null or empty arrCalculatedPoints ends the fill with a message in either mode.
			if (odoOutOptData.arrCalculatedPoints == null || odoOutOptData.arrCalculatedPoints.Length == 0)
			{
				string message = nmMUISupport.nmMainCtlNotAnyPointCalcMsg;
				if (this.m_CurRvgrType == RvgrType.rtPartRemove)
				{
					ShowMessageBox(nmMUISupport.nmMainCtlFillByTaskMsg2, message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, true);
				}
				if (this.m_CurRvgrType == RvgrType.rtRevize)
				{
					ShowMessageBox(nmMUISupport.nmMainCtlFillByTaskMsg3, message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, true);
				}
				this.AddToLog("WARNING: ProtocolFillFromOutOptData - " + message);
				return;
			}
			if (null == this.m_ProjInfo)
			{
				return;
			}
			nmTaskInfo selectedTask = this.m_ProjInfo.Tasks.SelectedTask;
			if (null == selectedTask)
			{
				return;
			}
			// Recorded before any points are added, so the filter is initialized only for a
			// protocol that started empty.
			bool protocolWasEmpty = 0 == selectedTask.CalcProtocol.Count;
			// Leading points with iteration 0 are renumbered to 1; the loop stops at the first
			// point with a non-zero iteration.
			foreach (object item in selectedTask.CalcProtocol)
			{
				nmCalcProtocolPoint point = (nmCalcProtocolPoint)item;
				if (point.IterationIndex != 0)
				{
					break;
				}
				point.IterationIndex = 1;
			}
			// The last protocol point gives the resume position. An empty protocol gives -1 for
			// both values, and then every incoming point is new.
			int lastIteration = (selectedTask.CalcProtocol.Count > 0) ? selectedTask.CalcProtocol[selectedTask.CalcProtocol.Count - 1].IterationIndex : -1;
			int lastCall = (lastIteration >= 0) ? selectedTask.CalcProtocol[selectedTask.CalcProtocol.Count - 1].CallIndex : -1;
			int firstNew = 0;
			if (lastIteration >= 0)
			{
				while (firstNew < odoOutOptData.arrCalculatedPoints.Length)
				{
					CalculatedPoint calculatedPoint = odoOutOptData.arrCalculatedPoints[firstNew];
					// Finds the first incoming point after the resume position. With a last point
					// of (2,5) and incoming (2,4),(2,5),(2,6),(3,1), firstNew becomes 2.
					if ((calculatedPoint.iIterNum == lastIteration && calculatedPoint.iCalcNum > lastCall) || calculatedPoint.iIterNum > lastIteration)
					{
						break;
					}
					firstNew++;
				}
				// If every incoming point is already recorded, the user is told and nothing is
				// added.
				if (odoOutOptData.arrCalculatedPoints.Length == firstNew)
				{
					string message = string.Format(nmMUISupport.nmMainCtlEmptyCalcResultErr, lastIteration, lastCall);
					ShowMessageBox(message, nmMUISupport.nmMainCtlEmptyResErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, true);
					this.AddToLog("WARNING: ProtocolFillFromOutOptData - " + message);
					return;
				}
			}
			this.AddToLog("ProtocolFillFromOutOptData: " + firstNew.ToString());
			try
			{
				for (int i = firstNew; i < odoOutOptData.arrCalculatedPoints.Length; i++)
				{
					CalculatedPoint calculated = odoOutOptData.arrCalculatedPoints[i];
					nmCalcProtocolPoint protocolPoint = new nmCalcProtocolPoint();
					protocolPoint.CallIndex = calculated.iCalcNum;
					protocolPoint.IterationIndex = (revorg ? 1 : calculated.iIterNum);
					odoOutOptData.iEndedIter = 0;
					
					try
					{
						// The date is today's UTC date with the point's hour, minute and second.
						// An out-of-range part makes the constructor throw; the error is then
						// reported, and the point is still added without this time.
						DateTime now = DateTimeExtension.NowUTC();
						protocolPoint.Protocol.CalcDateTime = new DateTime(now.Year, now.Month, now.Day, calculated.iTimeResponseHours, calculated.iTimeResponseMin, calculated.iTimeResponseSec);
					}
					catch (Exception ex)
					{
						string message = string.Format(nmMUISupport.nmMainCtlIterDataTimeErr, new object[]
						{
							calculated.iIterNum,
							calculated.iCalcNum,
							calculated.iTimeResponseYear,
							calculated.iTimeResponseMonth,
							calculated.iTimeResponseDay,
							calculated.iTimeResponseHours,
							calculated.iTimeResponseMin,
							calculated.iTimeResponseSec
						}) + ex.Message;
						ShowMessageBoxErr(message, nmMUISupport.nmMainCtlDataTimeErrCaption);
						this.AddToLog("ERROR! ProtocolFillFromOutOptData - " + message);
					}
					// Input values are first copied raw. Enum and non-enum parameters are then
					// converted in two separate passes.
					if (calculated.arrAnalysisInputsVals != null && calculated.arrAnalysisInputsVals.Length != 0)
					{
						protocolPoint.Protocol.InParams = new object[calculated.arrAnalysisInputsVals.Length];
						calculated.arrAnalysisInputsVals.CopyTo((Array)protocolPoint.Protocol.InParams, 0);
						// Each independent enum input is replaced by its enum value in InParams,
						// and its raw optimizer value is stored in order in EnumParams. Input
						// index j is taken to match task parameter j.
						int enumCount = selectedTask.InParams.GetEnumCount();
						if (enumCount > 0)
						{
							protocolPoint.Protocol.EnumParams = new object[enumCount];
							int enumIndex = 0;
							int inputCount = calculated.arrAnalysisInputsVals.Length;
							for (int j = 0; j < inputCount; j++)
							{
								nmInTaskParamInfo paramInfo = selectedTask.InParams.Item(j);
								if (paramInfo.Type == nmInTaskParamType.Independent && paramInfo.IsEnum)
								{
									((object[])protocolPoint.Protocol.InParams)[j] = paramInfo.ConvertValOptimToEnum(calculated.arrAnalysisInputsVals[j]);
									((object[])protocolPoint.Protocol.EnumParams)[enumIndex] = calculated.arrAnalysisInputsVals[j];
									enumIndex++;
								}
							}
						}
						// Non-enum inputs are converted to project units using the file parameter
						// found by RefID. With no matching file parameter, the raw value stays.
						nmFileParamInfoCln @params = nmProjInfoHelper.GetParams(this.m_ProjInfo, true, false, false, false, null, false);
						int paramCount = calculated.arrAnalysisInputsVals.Length;
						for (int k = 0; k < paramCount; k++)
						{
							nmInTaskParamInfo paramInfo = selectedTask.InParams.Item(k);
							// Enum inputs are skipped here because the previous loop handled them.
							if (!paramInfo.IsEnum)
							{
								nmFileParamInfo fileParam = @params[paramInfo.RefID];
								// If a conversion fails, an error box is shown and that slot keeps
								// its raw optimizer value.
								if (fileParam != null)
								{
									try
									{
										double value = nmProjInfoHelper.ConvertOptValToProjVal(fileParam, calculated.arrAnalysisInputsVals[k]);
										((object[])protocolPoint.Protocol.InParams)[k] = value;
									}
									catch (Exception ex)
									{
										nmMessageBox.Show(ex.Message, "Error in ProtocolFillFromOutOptData");
										((object[])protocolPoint.Protocol.InParams)[k] = calculated.arrAnalysisInputsVals[k];
									}
								}
							}
						}
					}
					// Responses and synthetic values are copied unconverted, and only when present
					// and non-empty.
					if (calculated.arrAnalysisResponsesVals != null && calculated.arrAnalysisResponsesVals.Length != 0)
					{
						protocolPoint.Protocol.OutParams = new object[calculated.arrAnalysisResponsesVals.Length];
						calculated.arrAnalysisResponsesVals.CopyTo((Array)protocolPoint.Protocol.OutParams, 0);
					}
					if (calculated.arrSyntheticsVals != null && calculated.arrSyntheticsVals.Length != 0)
					{
						protocolPoint.Protocol.SyntheticParams = new object[calculated.arrSyntheticsVals.Length];
						calculated.arrSyntheticsVals.CopyTo((Array)protocolPoint.Protocol.SyntheticParams, 0);
					}
					protocolPoint.TaskRefID = selectedTask.ID;
					// An exception in this loop stops the fill. Points added before it stay, and
					// the counts and update event below still run.
					selectedTask.ProtocolAddPoint(this.m_ProjInfo, protocolPoint);
				}
			}
			catch (Exception ex)
			{
				this.AddToLog("ERROR! ProtocolFillFromOutOptData", ex, true);
			}
			// With revorg, a protocol that was empty gets its filter rebuilt from the task, and
			// then listeners are notified.
			this.CheckEndedCalcCount(selectedTask);
			if (revorg & protocolWasEmpty)
			{
				selectedTask.Filter.InitFromTask(selectedTask);
			}
			this.RaiseOnTaskProtocolUpdate();
			this.AddToLog("ProtocolFillFromOutOptData. Exit");
		}
		
		/// <summary>
		/// Linear search of the selected task's completed points for one whose input values exactly
		/// equal the request's. The first match is returned through found.
		/// </summary>
		private bool isComplitedPointExists(AMDataIn amdiInData, out AMDataOut found)
		{
			found = default(AMDataOut);
			nmTaskInfo selectedTask = this.m_ProjInfo.Tasks.SelectedTask;
			if (selectedTask.CompletedPoints.Count == 0)
			{
				return false;
			}
			// Only the request's input count is compared, so each stored point needs at least that
			// many values. An empty input array matches the first stored point.
			int inCount = amdiInData.arrAnInVal.Length;
			bool equal = false;
			foreach (AMDataOut point in selectedTask.CompletedPoints)
			{
				equal = true;
				for (int i = 0; i < inCount; i++)
				{
					AMAnInVal inVal = amdiInData.arrAnInVal[i];
					if (point.arrAnInVals[i].dVal != inVal.dVal)
					{
						equal = false;
						break;
					}
				}
				if (equal)
				{
					found = point;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Outside Standart load mode this is the optimizer's point count. In Standart mode it is
		/// the larger of that count and the core count: 4 points on 8 cores gives 8, and 10 points
		/// gives 10.
		/// </summary>
		private int MaxCoreCountForComputation
		{
			get
			{
				if (this.m_ProjInfo.CoresLoadMode != CoresLoadModes.Standart)
				{
					return this.OptimizerRetPointCount;
				}
				if (this.OptimizerRetPointCount <= this._arrCores.Length)
				{
					return this._arrCores.Length;
				}
				return this.OptimizerRetPointCount;
			}
		}

		
		/// <summary>
		/// Returns true when input-dependent synthetic checking is off or every normal synthetic
		/// value is within its limit. It returns false at the first normal value that is out of
		/// limit.
		/// </summary>
		protected bool CheckInputDependSynAndMarkAbnormalIfNotInBound(nmProtocolPoint p)
		{
			nmTaskInfo selectedTask = this.m_ProjInfo.Tasks.SelectedTask;
			if (!selectedTask.CheckInputSyn)
			{
				return true;
			}
			// Recomputes the point's input-dependent synthetic values in place before they are
			// checked.
			nmTaskParamHelper.CalcTaskInputDependedSyntheticParamsInPlace(this.m_ProjInfo, selectedTask, p);
			for (int i = 0; i < selectedTask.SyntheticParams.Count; i++)
			{
				double value = (double)((object[])p.SyntheticParams)[i];
				// Abnormal values are not checked against the limits. Each value is unboxed as a
				// double, so the array must hold doubles.
				if (!nmMathHelper.ValueIsAbnormal(value) && !selectedTask.CheckParamValueLimit(selectedTask.SyntheticParams.Item(i), value))
				{
					return false;
				}
			}
			return true;
		}
	}
}
