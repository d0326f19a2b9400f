/*
 * Handles the project lifecycle for the main control: dispatching menu verbs, swapping and
 * clearing the active project, tracking unsaved changes, closing, and saving to binary, XML or
 * opmx files. Verbs enter through DoMainVerb, which takes the project-info GUI lock, suspends
 * redraw and delegates to DoMainVerbInternal. Closing runs ProjCloseInternal then ProjInfoClear,
 * which ends by assigning null to ProjInfo. Saving runs ProjSaveInternal then ProjSaveBase, which
 * also relocates the work folder when the file name changes. A separate path appends optimizer
 * history files under two named mutexes and the core lock, then refreshes the status page.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using nmMUI;
using nmNetworkTools;
using nmProjInfo;
using nmProjSettings.plm;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmMain
{
	public partial class nmMainCtl : UserControl
	{
		/// <summary>
		/// Loads new task and Pareto history data, each only when XMLApiWaitDataFile reports the
		/// file has moved past its last recorded stream length, and refreshes the status page if
		/// either file was loaded.
		/// </summary>
		private void XMLApiAppendPointLoadData()
		{
			// Named mutexes are shared by every process that opens the same name; they are
			// acquired H then P and released P then H.
			Mutex mtxH = new Mutex(false, ("ISO_H_"));
			Mutex mtxP = new Mutex(false, ("ISO_P_"));
			try
			{
				mtxH.WaitOne();
				mtxP.WaitOne();
				bool is_upd = false;
				long taskHistoryFileStreamLenToUse = 0;
				long paretoHistoryFileStreamLenToUse = 0;
				// The core lock covers only the file loading; the finally block releases it before
				// the status control is refreshed.
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.CoreCalcProtocolChange);
				try
				{
					// The stored length advances only after the load returns; a load that throws
					// is swallowed here, so the old length stays and the file is checked again on
					// the next call.
					if (XMLApiWaitDataFile(_sPathToApiIOFolder + nmOptimizerHelper.sTaskHistoryFileName, _iLastTaskHistoryFileStreamLen, out taskHistoryFileStreamLenToUse))
					{
						XMLApiTaskHistoryFileLoad(_odiTask);
						_iLastTaskHistoryFileStreamLen = taskHistoryFileStreamLenToUse;
						is_upd = true;
					}
					if (XMLApiWaitDataFile(_sPathToApiIOFolder + nmOptimizerHelper.sParetoHistoryFileName, _iLastParetoHistoryFileStreamLen, out paretoHistoryFileStreamLenToUse))
					{
						XMLApiParetoHistoryFileLoad();
						_iLastParetoHistoryFileStreamLen = paretoHistoryFileStreamLenToUse;
						is_upd = true;
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.CoreCalcProtocolChange);

					try
					{
						// True when at least one of the two history files was loaded on this call.
						if (is_upd)
						{
							nmDetailCtl1.ProjInfoUpdateCtl(nmNvgState.Status, ref m_ProjInfo);
						}
					}
					finally
					{
						// Fresh Mutex objects are created on every call, so each is disposed
						// straight after release.
						mtxP.ReleaseMutex();
						mtxP.Dispose();

						mtxH.ReleaseMutex();
						mtxH.Dispose();
					}
				}
			}
			catch (Exception e)
			{
				// Reached by exceptions from mutex waits or from the status refresh; exceptions
				// from loading were already swallowed above.
				nmMessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Builds a new project from FV files: creates the project, adds the model files on the
		/// model settings page, then adds one task copied from the shared synchronized task and
		/// opens task settings. If adding the model files fails, it returns at that point and the
		/// new project keeps no task.
		/// </summary>
		public void MakeProjectAndTaskByFVPrj(string sPathToFVProject, string sPathToFVStartFile)
		{
			DoVerbProjNewByParams("Project", "", true, nmLocalClientNetMachineInfo.ciLocalMachinePort);
			ProjTypeCaptionUpdate();

			nmNvgPnlButtonPress(nmNvgState.ModelSettings);
			if (!(nmDetailCtl1.ControlByIndex(nmNvgState.ModelSettings) as nmProjSettings.nmProjSettingsCtl)
					.AddFVModelFilesAndParams(sPathToFVProject, sPathToFVStartFile))
				return;

			// The new task gets a fresh ID from the project and a fixed name before it is added to
			// the task list.
			nmTaskInfo ti = m_ProjInfo.SharedSynchronizedTask.CreateCopy(false);
			ti.ID = m_ProjInfo.IdNew();
			ti.Name = "Task";
			ti.Description = "";
			m_ProjInfo.Tasks.Add(ti);

			// Models are synchronized only after the task is added, and index 0 is selected after
			// that.
			m_ProjInfo.SynchronizeModels();
			m_ProjInfo.Tasks.Selected = 0;

			try
			{
				// A failure while applying default values is only shown; the task stays added and
				// navigation continues.
				m_ProjInfo.ResetPredefinedValues(ti, true, false);
				m_ProjInfo.SetDefaultTaskValues(ti);
			}
			catch (Exception e)
			{
				nmMessageBox.Show(this, e.Message,
					nmMUISupport.nmTaskSettingCtlTaskAddTaskIsAddedCaptionMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			SwitchEnabledOnTaskStatusChanging();
			nmNvgPnlButtonPress(nmNvgState.TaskSettings);
		}

		/// <summary>
		/// Maps a verb to its text for the log. Reserved also logs as "EnumEnd", and any unlisted
		/// value logs as its numeric value.
		/// </summary>
		string MainVerbName(nmMainVerbs verb)
		{
			switch (verb)
			{
				case nmMainVerbs.EnumBegin: return "EnumBegin";
				case nmMainVerbs.ProjNew: return "ProjNew";
				case nmMainVerbs.ProjOpen: return "ProjOpen";
				case nmMainVerbs.ProjRestore: return "ProjRestore";
				case nmMainVerbs.ProjCloseCheck: return "ProjCloseCheck";
				case nmMainVerbs.ProjClose: return "ProjClose";
				case nmMainVerbs.ProjDelete: return "ProjDelete";
				case nmMainVerbs.ProjSave: return "ProjSave";
				case nmMainVerbs.ProjSaveAs: return "ProjSaveAs";
				case nmMainVerbs.ProjPrint: return "ProjPrint";
				case nmMainVerbs.ProjProps: return "ProjProps";
				case nmMainVerbs.ProjSettingsShow: return "ProjSettingsShow";
				case nmMainVerbs.ProjSettingsPassword: return "ProjSettingsPassword";
				case nmMainVerbs.FileExportTable: return "FileExportTable";
				case nmMainVerbs.FileExportGraph: return "FileExportGraph";
				case nmMainVerbs.FileExportChart: return "FileExportChart";
				case nmMainVerbs.FileExportProjectSettings: return "FileExportProjectSettings";
				case nmMainVerbs.FileExportTaskSettings: return "FileExportTaskSettings";
				case nmMainVerbs.FileExportParametric: return "FileExportParametric";
				case nmMainVerbs.FileExportInitialPoint: return "FileExportInitialPoint";
				case nmMainVerbs.FileExportInitialPointProtocol: return "FileExportInitialPointProtocol";
				case nmMainVerbs.FileExportExternalManagment: return "FileExportExternalManagment";
				case nmMainVerbs.FileConvert: return "FileConvert";
				case nmMainVerbs.FileImport: return "FileImport";
				case nmMainVerbs.FileImportSDSConcept: return "FileImportSDSConcept";
				case nmMainVerbs.ViewProjectSettings: return "ViewProjectSettings";
				case nmMainVerbs.ViewParametricStudios: return "ViewParametricStudios";
				case nmMainVerbs.ViewTaskSettings: return "ViewTaskSettings";
				case nmMainVerbs.ViewStatus: return "ViewStatus";
				case nmMainVerbs.ViewResults: return "ViewResults";
				case nmMainVerbs.ViewProtocol: return "ViewProtocol";
				case nmMainVerbs.ViewViewsBarShow: return "ViewViewsBarShow";
				case nmMainVerbs.ViewViewsBarHide: return "ViewViewsBarHide";
				case nmMainVerbs.ViewRefresh: return "ViewRefresh";
				case nmMainVerbs.ViewAutoRefreshTrue: return "ViewAutoRefreshTrue";
				case nmMainVerbs.ViewAutoRefreshFalse: return "ViewAutoRefreshFalse";
				case nmMainVerbs.TaskAdd: return "TaskAdd";
				case nmMainVerbs.TaskModify: return "TaskModify";
				case nmMainVerbs.TaskProperties: return "TaskProperties";
				case nmMainVerbs.TaskSelect: return "TaskSelect";
				case nmMainVerbs.TaskRun: return "TaskRun";
				case nmMainVerbs.ParametricStudioRun: return "ParametricStudioRun";
				case nmMainVerbs.SingleCallRun: return "SingleCallRun";
				case nmMainVerbs.Break: return "Break";
				case nmMainVerbs.MakeAsAbnormal: return "MakeAsAbnormal";
				case nmMainVerbs.Terminate: return "Terminate";
				case nmMainVerbs.TryRestart: return "TryRestart";
				case nmMainVerbs.CrashInform: return "CrashInform";
				case nmMainVerbs.ObjectProperties: return "ObjectProperties";
				case nmMainVerbs.ProjAutoSave: return "ProjAutoSave";
				case nmMainVerbs.ProjSnapshot: return "ProjSnapshot";
				case nmMainVerbs.EditCut: return "EditCut";
				case nmMainVerbs.EditCopy: return "EditCopy";
				case nmMainVerbs.EditInsert: return "EditInsert";
				case nmMainVerbs.EditDelete: return "EditDelete";
				case nmMainVerbs.EditSelectAll: return "EditSelectAll";
				case nmMainVerbs.EditSelectRow: return "EditSelectRow";
				case nmMainVerbs.GridSortAsc: return "GridSortAsc";
				case nmMainVerbs.GridSortDesc: return "GridSortDesc";
				case nmMainVerbs.GridMoveLeft: return "GridMoveLeft";
				case nmMainVerbs.GridMoveRight: return "GridMoveRight";
				case nmMainVerbs.GridWidthLess: return "GridWidthLess";
				case nmMainVerbs.GridWidthMore: return "GridWidthMore";
				case nmMainVerbs.GridHeightLess: return "GridHeightLess";
				case nmMainVerbs.GridHeightMore: return "GridHeightMore";
				case nmMainVerbs.GridRazryadLess: return "GridRazryadLess";
				case nmMainVerbs.GridRazryadMore: return "GridRazryadMore";
				case nmMainVerbs.GridInsertRow: return "GridInsertRow";
				case nmMainVerbs.Filter: return "Filter";
				case nmMainVerbs.FormatColumnFormat: return "FormatColumnFormat";
				case nmMainVerbs.FormatColumnAutoWidth: return "FormatColumnAutoWidth";
				case nmMainVerbs.FormatColumnHide: return "FormatColumnHide";
				case nmMainVerbs.FormatColumnUnhide: return "FormatColumnUnhide";
				case nmMainVerbs.FormatOrientationSwitch: return "FormatOrientationSwitch";
				case nmMainVerbs.FormatRowAutoHeight: return "FormatRowAutoHeight";
				case nmMainVerbs.GraphZoomLess: return "GraphZoomLess";
				case nmMainVerbs.GraphZoomMore: return "GraphZoomMore";
				case nmMainVerbs.GraphZoomReset: return "GraphZoomReset";
				case nmMainVerbs.GraphProp: return "GraphProp";
				case nmMainVerbs.GraphXY: return "GraphXY";
				case nmMainVerbs.GraphHist: return "GraphHist";
				case nmMainVerbs.GraphCriteria: return "GraphCriteria";
				case nmMainVerbs.GraphMatrix: return "GraphMatrix";
				case nmMainVerbs.GraphPicture: return "GraphPicture";
				case nmMainVerbs.Radar: return "Radar";
				case nmMainVerbs.AddInitPnt: return "AddInitPnt";
				case nmMainVerbs.ShowFilter: return "ShowFilter";
				case nmMainVerbs.Help: return "Help";
				case nmMainVerbs.HelpRegister: return "HelpRegister";
				case nmMainVerbs.CorporativeLicenseManager: return "CorporativeLicenseManager";
				case nmMainVerbs.HelpIndex: return "HelpIndex";
				case nmMainVerbs.HelpCheckUpdate: return "HelpCheckUpdate";
				case nmMainVerbs.About: return "About";
				case nmMainVerbs.UpdateProjInfo: return "UpdateProjInfo";
				case nmMainVerbs.ProjOpenSamples: return "ProjOpenSamples";
				case nmMainVerbs.ResultViewersSetting: return "ResultViewersSetting";
				case nmMainVerbs.CalcPostProcessing: return "CalcPostProcessing";
				case nmMainVerbs.FVViewer: return "FVViewer";
				case nmMainVerbs.ConfigDefaultSettings: return "ConfigDefaultSettings";
				case nmMainVerbs.ViewDisabledToolbarButtonsVisible: return "ViewDisabledToolbarButtonsVisible";
				case nmMainVerbs.DataViewModeGraph: return "DataViewModeGraph";
				case nmMainVerbs.DataViewModeGrid: return "DataViewModeGrid";
				case nmMainVerbs.DataViewModeGridGraph: return "DataViewModeGridGraph";
				case nmMainVerbs.DataViewModeTracks: return "DataViewModeTracks";
				case nmMainVerbs.GraphUnionMode1: return "GraphUnionMode1";
				case nmMainVerbs.GraphUnionMode2: return "GraphUnionMode2";
				case nmMainVerbs.GraphUnionMode3: return "GraphUnionMode3";
				case nmMainVerbs.GraphUnionMode4: return "GraphUnionMode4";
				case nmMainVerbs.GraphUnionMode6: return "GraphUnionMode6";
				case nmMainVerbs.ClearAllProtocol: return "ClearAllProtocol";
				case nmMainVerbs.UseAlreadyCountedPoints: return "UseAlreadyCountedPoints";
				case nmMainVerbs.EnumEnd: return "EnumEnd";
				case nmMainVerbs.Reserved: return "EnumEnd";
				default: return ((int)verb).ToString();
			}
		}

		public bool DoMainVerb(nmMainVerbs mnVerb)
		{
			// The cast to object[] picks the params overload, which turns null into a null
			// parameter object.
			return DoMainVerb(mnVerb, (object[])null);
		}

		/// <summary>
		/// Runs a verb unless it is disabled, with redraw suspended. A disabled verb still returns
		/// true, while an exception inside DoMainVerbInternal yields false. The toolbar, change
		/// notification and redraw are then restored either way.
		/// </summary>
		public bool DoMainVerb(nmMainVerbs mnVerb, object objParams, bool ignoreEnabled = false)
		{
			AddToLog("DoMainVerb: " + MainVerbName(mnVerb) + "; ignoreEnabled = " + ignoreEnabled);
			var proj_info_lockable = true;
			// These verbs create, replace, close or interrupt the project, so they run without the
			// GuiCalcProtocolLoad lock; ProjCloseInternal treats a lock still held during closing
			// as an error and strips it.
			if ((mnVerb == nmMainVerbs.ProjNew)
				|| (mnVerb == nmMainVerbs.ProjOpen)
				|| (mnVerb == nmMainVerbs.ProjRestore)
				|| (mnVerb == nmMainVerbs.ProjClose)
				|| (mnVerb == nmMainVerbs.ProjDelete)
				|| (mnVerb == nmMainVerbs.Break)
				|| (mnVerb == nmMainVerbs.MakeAsAbnormal)
				|| (mnVerb == nmMainVerbs.Terminate)
				|| (mnVerb == nmMainVerbs.FileImport)
				|| (mnVerb == nmMainVerbs.FileImportSDSConcept)
				|| (mnVerb == nmMainVerbs.TaskModify)
				|| (mnVerb == nmMainVerbs.ProjOpenSamples))
				proj_info_lockable = false;
			// The same condition is checked again in finally; if the verb left m_ProjInfo null, no
			// unlock is attempted.
			if (proj_info_lockable && m_ProjInfo != null)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
			try
			{
				if (!ignoreEnabled && !MainVerbEnabled(mnVerb))
				{
					AddToLog("DoMainVerb: disabled");
					return true;
				}

				// The flag is true only while DoMainVerbInternal runs.
				_doMainVerb = true;

				this.m_RedrawDriver.SetRedraw(false);
				bool ret = false;
				try
				{
					ret = DoMainVerbInternal(mnVerb, objParams);
					// The task-status enabling is refreshed only after a verb reports success.
					if (ret)
						SwitchEnabledOnTaskStatusChanging(false);
				}
				catch (Exception)
				{
				}

				_doMainVerb = false;

				ResetToolBarButtonsEnable();
				FireProjInfoChanged();
				this.m_RedrawDriver.SetRedraw(true);
				return ret;
			}
			catch (Exception)
			{
				// Reached when MainVerbEnabled or the restore steps throw; the lock is still
				// released in finally.
				return false;
			}
			finally
			{
				if (proj_info_lockable && m_ProjInfo != null)
					m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
			}
		}

		/// <summary>
		/// DoMainVerb с массивом параметров. Отражает параметры DoMainVerbInternal.
		/// </summary>
		public bool DoMainVerb(nmMainVerbs mnVerb, params object[] parameters)
		{
			// Folds the arguments into one object: none or null gives null, one gives that
			// element, and several give the array. For example, (v, "a") passes "a", while (v,
			// "a", 2) passes object[]{"a", 2}. ignoreEnabled is always false here.
			return DoMainVerb(mnVerb, parameters == null || parameters.Length == 0 ? null
				: (parameters.Length == 1 ? parameters[0] : (object)parameters), false);
		}

		public nmProjInfoCls ProjInfo
		{
			get { return m_ProjInfo; }
			// The core gets the new project first. When a project is being replaced by null and is
			// not read-only, its source lock is released. The files controller is cleared and
			// rebound, and the control events are wired only for a non-null project.
			set
			{
				if (m_ProjInfo == value)
					return;

				m_Core.ProjInfo = value;

				if ((null != m_ProjInfo) && (null == value) && !nmProjInfoCls.ReadOnlyProj)
					nmProjInfoCls.UnlockSource();

				_priFilesController.Clear();
				m_ProjInfo = value;
				if (value != null)
				{
					_priFilesController.SetProjInfo(m_ProjInfo);
					// _priFilesControllerIgnoreUpdate lets a caller bind the project without
					// triggering the controller's update.
					if (!_priFilesControllerIgnoreUpdate)
						_priFilesController.Update();
				}

				nmProjInfoCls.ActiveProject = value;

				ProjInfoUpdate();

				if (m_ProjInfo != null)
				{
					nmDetailCtl1.MenuImageList = ToolBarImageList24;
					InitStatusCtlEvents();
					InitParametricCtlEvents();
					InitResultCtlEvents();
				}
			}
		}

		public bool ProjExists
		{
			get { return m_ProjInfo != null; }
		}

		public bool IsDirty
		{
			// True if the control, the detail screens or the model's static dirty flags record a
			// change.
			get { return m_bIsDirty || nmDetailCtl1.IsDirty || (nmProjInfoCls.Dirty != nmProjInfoCls.DirtyFlags.NoChanges); }
			set
			{
				// Only setting false while already clean is skipped; setting true always runs
				// again and re-raises the change event.
				if ((IsDirty == value) && !value)
					return;

				//Экраны
				nmDetailCtl1.IsDirty = value;
				SetDirty(value);               //Viewmodel

				//Модель
				if (!value)
					nmProjInfoCls.Dirty = nmProjInfoCls.DirtyFlags.NoChanges;
				else
					nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.IsDirtyByIsDirty;

				// The setter can run off the UI thread, so the toolbar refresh is marshalled
				// through Invoke.
				if (this.InvokeRequired) this.Invoke((MethodInvoker)(() => ResetToolBarButtonsEnable()));
				else ResetToolBarButtonsEnable();

				FireProjViewChanged();
			}
		}

		public bool ParamCalcIsRunning
		{
			get { return m_Core.ParamCalcIsRunning; }
		}

		public bool TaskCalcIsRunning
		{
			get { return m_Core.TaskCalcIsRunning; }
		}

		public bool IsRunning
		{
			get { return m_Core.IsRunning; }
		}

		public bool IsTerm
		{
			get { return m_Core.IsTerm; }
		}

		/// <summary>
		/// Stores the control's own dirty flag, the first part of the IsDirty getter.
		/// </summary>
		protected void SetDirty(bool bIsDirty)
		{
			if (m_bIsDirty == bIsDirty)
				return;
			m_bIsDirty = bIsDirty;
		}

		/// <summary>
		/// Releases the current project. It stops the API timer and waits for the collector thread,
		/// clears the PLM dialog, resets dirty state, deletes the detail screens, then sets
		/// ProjInfo to null. Exceptions are logged, not rethrown.
		/// </summary>
		protected void ProjInfoClear()
		{
			try
			{
				OptAPITimer.Enabled = false;
				if (_xmlFileDataCollectorThread != null && _xmlFileDataCollectorThread.IsAlive)
				{
					// Waits at most 40 × 250 ms = 10 s, pumping UI messages between waits so a
					// thread waiting on the UI can finish; the reference is dropped even if the
					// thread is still alive.
					for (int i = 0; i < 40; i++)
					{
						Application.DoEvents();
						if (_xmlFileDataCollectorThread.Join(250))
							break;
					}
					_xmlFileDataCollectorThread = null;
				}
				Trace.WriteLine("after _xmlFileDataCollectorThread");

				PlmActiveDlgSetProjInfo(null);
				PlmTableDlg.ActiveDialog.ClearData();

				// Dirty state is cleared before the screens and project go away, because the
				// IsDirty getter reads both.
				IsDirty = false;
				nmDetailCtl1.DeleteCtrls();
				ProjInfo = null;
				m_sProjFileNameCurrent = "";
				ProjTypeCaptionUpdate();
			}
			catch (Exception e)
			{
				AddToLog("ProjInfoClear", e, true);
			}
		}

		/// <summary>
		/// Closes the current project after breaking any running calculation. It returns false if
		/// the user cancels, the save fails, an exception occurs, or a close is already in
		/// progress.
		/// </summary>
		protected bool ProjCloseInternal(string sCaption, bool bSuspendQuest)
		{
			//Закрыть текущий проект
			if (!DoVerbBreak(nmMainVerbBreakModes.mnVerbsDefault))
				return false;

			// Re-entry guard. A nested close strips leftover locks, only one kind per call because
			// of the else-if, and refuses to close.
			if (nmProjInfoCls.ProjClosing)
			{
				AddToLogAssert("ProjCloseInternal. Рекурсия (уже поднят флаг nmProjInfoCls.ProjClosing).");
				if (m_ProjInfo.LockObject.LockCount(nmProjInfoLockType.GuiCalcProtocolLoad) > 0)
				{
					AddToLogAssert("ProjCloseInternal. Блокировка nmProjInfoLockType.GuiCalcProtocolLoad мешает закрыть проект, который уже должен быть закрыт (блокировки не должно быть). Принудительно снять ее.");
					while (m_ProjInfo.LockObject.LockCount(nmProjInfoLockType.GuiCalcProtocolLoad) > 0)
						m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
				}
				else if (m_ProjInfo.LockObject.LockCount(nmProjInfoLockType.CoreCalcProtocolChange) > 0)
				{
					AddToLogAssert("ProjCloseInternal. Блокировка nmProjInfoLockType.CoreCalcProtocolChange мешает закрыть проект, который уже должен быть закрыт (блокировки не должно быть). Принудительно снять ее.");
					while (m_ProjInfo.LockObject.LockCount(nmProjInfoLockType.CoreCalcProtocolChange) > 0)
						m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.CoreCalcProtocolChange);
				}

				return false;
			}

			// The static flag is reset in finally, so it stays raised for every call made until
			// this method exits, including error paths.
			nmProjInfoCls.ProjClosing = true; // Флаг основателен до конца этой функции, включая все функции, вызываемые после исключений.
			try
			{
				if (!ProjExists && IsDirty)
				{
					AddToLogAssertIf("nmMainCtl.ProjCloseInternal: не должно быть IsDirty и не быть проекта", true);
					IsDirty = false; // Проекта уже нет, а IsDirty True - это глюк.
				}

				// bSuspendQuest skips both the save prompt and the OK/Cancel confirmation.
				if (!bSuspendQuest && ProjExists)
				{
					bool bCancel = false;
					// A dirty project goes through ProjSaveIfNeed, and cancelling or failing there
					// aborts the close; a clean project only gets an OK/Cancel confirmation.
					if (IsDirty)
					{
						bCancel = !ProjSaveIfNeed(sCaption);
					}
					else
					{
						bCancel = (DialogResult.Cancel == nmMessageBox.Show(this, nmMUISupport.nmMainCtlCloseText, sCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question));
					}
					if (bCancel)
						return false;
				}

				// Work files are deleted only for a project saved to a path and not opened
				// read-only.
				if (ProjExists && !string.IsNullOrEmpty(ProjInfo.ProjFilePath) && !nmProjInfoCls.ReadOnlyProj)
					nmModelSafeFileInfo.DeleteWorkSafeFiles(); // Очистить рабочие данные.

				if (PlmTableDlg.ActiveDialog != null)
				{
					if (PlmTableDlg.ActiveDialog.Visible)
						PlmTableDlg.ActiveDialog.Hide();
					PlmTableDlg.ActiveDialog.ClearData();
				}

				nmNetPicPreview.Clear();
				// The model settings page is notified while the project still exists;
				// ProjInfoClear afterwards drops it.
				nmDetailCtl1.SendNotification(nmNvgState.ModelSettings, DetailControlNotificationCode.SourceChanged, null);
				ProjInfoClear();
				return true;
			}
			catch (Exception e)
			{
				AddToLog("ProjCloseInternal", e, true);
				return false;
			}
			finally
			{
				nmProjInfoCls.ProjClosing = false;
			}
		}

		/// <summary>
		/// Закрыть проект
		/// </summary>
		protected bool ProjClose(string sCaption, bool bSuspendQuest)
		{
			// Closing is refused outright while the network client is in use.
			if (nmNtwrkClient.IsNtwrkClientUsed())
				return false;

			// The caption handed on is always the fixed close caption resource; sCaption is not
			// passed.
			if (!ProjCloseInternal(nmMUISupport.nmMainCtlCloseCaption, bSuspendQuest))
				return false;

			// After a successful close the navigator is deselected and disabled, and the detail
			// and status bar views are reset to the no-project state.
			if (nmNvgPnlCtl1.GetSelectedID() != nmNvgState.None)
			{
				nmNvgPnlCtl1.SetSelectedID(nmNvgState.None);
				ToolBar2Visible = false;
			}

			nmNvgPnlCtl1.EnableAll(false);

			nmDetailCtl1.CurrentNvgStatus = nmNvgState.None;
			InitStatusBarPanels();
			return true;
		}

		/// <summary>
		/// Выбор имени файла для сохранения проекта
		/// </summary>
		protected int ProjSaveFileSelect(ref string sFileName)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_SaveFileAsDialog_Caption);
				dlg.CheckPathExists = true;
				// With no current name the dialog restores its last directory; otherwise it opens
				// in the current file's folder.
				if (string.IsNullOrWhiteSpace(sFileName))
				{
					dlg.RestoreDirectory = true;
				}
				else
				{
					var dir = System.IO.Path.GetDirectoryName(sFileName);
					dlg.InitialDirectory = dir;
				}
				// Only the bare name is prefilled; AddExtension with DefaultExt appends the
				// project extension if the user types none.
				dlg.FileName = Path.GetFileNameWithoutExtension(sFileName);
				dlg.AddExtension = true;
				dlg.DefaultExt = nmMUISupport.nmMainCtlExtens;
				dlg.Filter = nmMUISupport.nmMainCtlExtensFormatSave;
				dlg.FilterIndex = 1;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return -1;
				sFileName = dlg.FileName;
				return dlg.FilterIndex;
			}
		}

		/// <summary>
		/// Wraps ProjSaveBase. Every exception is logged. With IgnoreIOError, an IOException
		/// returns true with no message, so the project is reported saved. Any other failure shows
		/// an error and returns false.
		/// </summary>
		protected bool ProjSaveInternal(string sFileName, bool IgnoreIOError, bool is_autosave)
		{
			try
			{
				return ProjSaveBase(sFileName, is_autosave);
			}
			catch (Exception e)
			{
				AddToLog(nmMUISupport.nmMainCtl_Save_Err, e, true);

				if (!IgnoreIOError || !(e is System.IO.IOException))
				{
					nmMessageBox.Show(this, nmMUISupport.nmMainCtl_Save_Err + e.Message + "\"", nmMUISupport.nmMainCtl_Save_ErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				// В случае ошибки операции ввода/вывода игнорировать ее. Делает вид, что проект был сохранен.
				return true;
			}
		}

		/// <summary>
		/// Exports the project as an opmx package. If there are unsaved changes, it first asks the
		/// user and saves. It then prepares the project and shows the export options. Non-embedded
		/// models are repointed to the folders chosen in the dialog before SaveToOpmxFile, which
		/// optionally includes a PDF report.
		/// </summary>
		public void SaveAsOpmx(string sFileName)
		{
			AddToLog("SaveAsOpmx: " + sFileName);
			if (IsDirty)
			{
				if (DialogResult.OK != nmMessageBox.Show(this, nmMUISupport.nmMainCtlPlmSaveAsOpmxDlgMsg))
					return;

				if (!ProjSave(false, false))
					return;
			}

			nmDetailCtl1.OnBeforeSafe();
			m_ProjInfo.CreateConnectionsListAndPrepareForSave();
			m_ProjInfo.InitBeforeSave(ZalraVio.ProgramManifest.VersionToString(), RegInfo.RegInfo.LicenseKey.ToString());

			using (dlgSaveOpmx SaveOpmxParams = new dlgSaveOpmx())
			{
				SaveOpmxParams.ImageList = nmDetailCtl1.GetProjSettingsCtl.GetImageListMain();
				SaveOpmxParams.ProjInfo = ProjInfo;
				if (DialogResult.OK != SaveOpmxParams.ShowDialog(this))
					return;

				var localModelPathsDictonary = SaveOpmxParams.CheckedModelPaths;
				var localFileFilters = SaveOpmxParams.CheckedModelFileFilters;

				var modelList = SaveOpmxParams.CheckedModels;
				// Filters stay null for embedded models; each non-embedded model gets the filter
				// chosen for its ID.
				var modelFileFiltersList = new string[modelList.Length];
				for (int i = 0; i < modelList.Length; i++)
				{
					var model = modelList[i];
					if (!model.isEmbedded)
					{
						var fileName = System.IO.Path.GetFileName(model.LocalPath);
						// The new path is set on the object CreateCopy returns, and that object
						// replaces the array entry; the project's model entry keeps its path. For
						// example, LocalPath C:\m\a.dat with chosen folder D:\x becomes
						// D:\x\a.dat.
						var prjModelCopy = model.CreateCopy(null);
						prjModelCopy.LocalPath = System.IO.Path.Combine(localModelPathsDictonary[prjModelCopy.ID], fileName);
						modelList[i] = prjModelCopy;
						modelFileFiltersList[i] = localFileFilters[prjModelCopy.ID];
					}
				}

				AddToLog(String.Format("SaveAsOpmx. CheckedModels: {0}; CheckedSafeFiles: {1}; CheckedReport: {2}.",
					modelList.Length, SaveOpmxParams.CheckedSafeFiles, SaveOpmxParams.CheckedReport));

				// The same chart image is written to the package and used in the report.
				var chart_image = GetProjChartImage();

				// CheckedSafeFiles selects IncludeAll storage; otherwise only models and settings
				// are stored.
				m_ProjInfo.SaveToOpmxFile(this, sFileName,
					SaveOpmxParams.CheckedSafeFiles ? nmProjInfoCls.XmlStorageFlags.IncludeAll : nmProjInfoCls.XmlStorageFlags.IncludeModelsSettings,
					modelList, modelFileFiltersList, chart_image,
					SaveOpmxParams.CheckedReport ? new PdfReporter(m_Log).CreateReportDocument(ProjInfo, chart_image, SaveOpmxParams.CommentsAsFlowDocument) : null);
			}
		}

		/// <summary>
		/// Writes the project and, for a non-snapshot project, moves its work folder. It then
		/// records the path, saves the work folder, and clears dirty state unless this is an
		/// autosave. It returns false only when the target is a locked source.
		/// </summary>
		protected bool ProjSaveBase(string sFileName, bool is_autosave)
		{
			if (nmProjInfoCls.IsLockedSource(sFileName, m_Core.ProjFilePath))
			{
				nmMessageBox.Show(this, nmMUISupport.nmMainCtl_SaveReadonly_Err, nmMUISupport.nmMainCtl_Save_ErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Pending PLM table edits are pushed into the project before anything is written.
			PlmTableDlg.ActiveDialog.SaveToProjInfo();

			AddToLog("ProjSaveBase");
			var bckp_rd_only = nmProjInfoCls.ReadOnlyProj;
			// For an opmx target nothing is written here. ".pxml" is compared case-sensitively, so
			// "p.PXML" is written as binary, not XML.
			if (!nmProjInfoCls.IsProjFileOpmx(sFileName))
			{
				if (string.Compare(Path.GetExtension(sFileName), ".pxml") == 0)
				{
					m_ProjInfo.InitBeforeSave(ZalraVio.ProgramManifest.VersionToString(), RegInfo.RegInfo.LicenseKey.ToString());
					m_ProjInfo.SaveToXmlFile(sFileName, nmProjInfoCls.XmlStorageFlags.IncludeAll);
				}
				else
				{
					m_ProjInfo.SaveToBinaryFile(sFileName, is_autosave, ZalraVio.ProgramManifest.VersionToString(), RegInfo.RegInfo.LicenseKey.ToString(), true);
				}
			}

			if (!m_ProjInfo.IsSnapshotProject)
			{
				// Runs only on a manual save to a different name, ignoring case; saving "a.prj" as
				// "A.PRJ" moves nothing.
				if (!is_autosave && !String.IsNullOrEmpty(m_sProjFileNameCurrent) && !String.Equals(m_sProjFileNameCurrent, sFileName, StringComparison.InvariantCultureIgnoreCase))
				{
					var old_work_path = nmModelSafeFileInfo.GetRootDirectoryWorkPath();

					if (Directory.Exists(old_work_path))
					{
						// Read-only mode is switched off only while the target's stored and work
						// paths are computed, then restored.
						if (bckp_rd_only)
							lornetroPath.SetReadonlyMode(false);
						var store_path = lornetroPath.GetSafeFilesRootDirectoryStoredPath(sFileName);
						var work_path = lornetroPath.GetSafeFilesRootDirectoryWorkPath(sFileName);
						if (bckp_rd_only)
							lornetroPath.SetReadonlyMode(true);

						try
						{
							// The old work folder is always copied to the stored path. It is moved
							// to the work path, or copied there for a read-only project so the
							// original stays in place. Copy errors are ignored.
							lornetroExternalManagement.CopyDirectoryRecursively(old_work_path, store_path, true, false);

							if (bckp_rd_only)
								lornetroExternalManagement.CopyDirectoryRecursively(old_work_path, work_path, true, false);
							else
								lornetroExternalManagement.MoveDirectory(old_work_path, work_path, true);
						}
						catch (Exception) { }
					}
				}

				// The path fields are set only when the project has none yet, so saving a project
				// that already has a path leaves them unchanged here.
				if (string.IsNullOrWhiteSpace(ProjInfo.ProjFilePath))
					m_Core.ProjFilePath = m_sProjFileNameCurrent = ProjInfo.ProjFilePath = sFileName;

				nmModelSafeFileInfo.SaveWorkFolder();

				// Snapshot projects and autosaves leave the dirty state as it was.
				if (!is_autosave)
					IsDirty = false;
			}

			ProjTypeCaptionUpdate();
			return true;
		}

		/// <summary>
		/// Resets the model call counter kept in m_iModelCallNum.
		/// </summary>
		protected void ZeroModelCallNum()
		{
			m_iModelCallNum = 0;
		}
	}
}
