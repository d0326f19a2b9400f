using nmMUI;
using nmNetworkTools;
using nmOptimizerLib;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmTextView;
using nmThreadCore;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Windows7.DesktopIntegration;

namespace nmCore
{
	/// <summary>
	/// Объект, управляющий расчетом модели. Фактически, это фасад (см. паттерны проектирования - фасад),
	/// который инкапсулирует объект отвечающий за расчет модели, и управляет им.
	/// </summary>
	public partial class nmCoreCls
	{
		protected nmProjInfo.nmProjInfoCls m_ProjInfo;
				
		protected nmShared.ProgramManager m_pmBraker = new nmShared.ProgramManager();

		protected nmCalcType m_CalcType;

		protected int m_iPrevSerNum = -1;
		
		protected nmOptimizerLib.nmOptimizer m_nmoOptimizer;
		protected nmOptimizerLib.nmRevogr m_Revogr;

		protected int m_iOutFilesCnt;

		private nmNetworkTools.nmNtwrkClient _mainCoreManager = null;

		protected bool m_bIsCalcIterEnd;
		protected int m_iProtocolPointAbnormalIndex = -1;
		protected bool m_bIsPrtclPntAbnormal;

		protected int m_iCallNum;

#if false // repeat of nmCore.cs (RvgrType, which is built)
		protected enum RvgrType
		{
			Normal, 
			Iterative,
			ParallelRework
		}
#endif

		protected RvgrType m_CurRvgrType;

		protected bool m_bNeedClearClientLog = true;


		protected norteNo.nmRegInfo RegInfo;


		protected const int MAX_IOSO_OUT_PARAM = 150;
	  
		#region new cores implementation

		private nmThreadCore.nmThreadCoreCls[] _arrCores = null;
		public nmThreadCore.nmThreadCoreCls[] Cores {
			get { return _arrCores; }
		}
		

		private bool _isPointRecalculation = false;
		private bool _DoVerbParametricStudioRun_Runned = false;
		private Thread _paramCalcThread = null;		
		private bool _DoVerbTaskRun_Runned = false;

		private bool m_bDoVerbUserBreak = false;
		private bool _noClearCurrentPointFilesTmpDir = false;

		/// <summary>
		/// Размер odoOutOptData_arrCalculatedPoints для детектирования изменений для задач без сохранения истории.
		/// </summary>
		private int _old_odoOutOptData_arrCalculatedPoints_Length = -1;


		#endregion

		protected Control m_WindowOwner;
		private bool _DoVerbBreakInternal_Called;
		private bool _timerCalcStop_Elapsed_already_handled;
		private bool _bSilent;
		private int _startCoreNumber;
		private bool m_bShowDialogRuning;
		public object Tag;
		private bool _ThreadCoreArr_OnParamProtocolUpdate_OnMessage_called;

		private System.Timers.Timer _timerCalcStop = new System.Timers.Timer();
		private List<AMDataOut> _alCompletedPoints = new List<AMDataOut>();
		private List<AMDataOut> _alCompletedPointsCache = new List<AMDataOut>();
		private iosoDispatcher _dispatcher = new iosoDispatcher();
		private iosoEmbeddedOptimizer _embeddedOptimizer = new iosoEmbeddedOptimizer();
		private object _AppendTaskCompletedPointLock = new object();
		public List<string> CurrentPointFilesTmpDirs = new List<string>();
		protected iosoLog.nmLog m_Log = new iosoLog.nmLog(nmLogFileName.GenCoreLogFileName("MainCore"), false, true);
		protected iosoLog.nmLog m_Log2 = new iosoLog.nmLog(nmLogFileName.GenCoreLogFileName("MainCore2"), false, true);
		private object _arrCores_LocObject = new object();
		protected object oDoVerbBreakInternalLock = new object();
		private object _timerCalcStop_Elapsed_lock_object = new object();
		private object objLock_ShowDialog = new object();
		private object objThreadCoreArr_OnParamProtocolUpdate_Locker = new object();
		private object _dispatcher_OnMessage_Locker = new object();

		public nmNetworkTools.nmNtwrkClient MainCoreManager
		{
			get
			{
				return _mainCoreManager;
			}
		}

		#region --NTWRK--
		bool m_bOnNtwrlErrRuning = false;

		#endregion
		/// <summary>
		/// Класс ядра расчетов.
		/// </summary>
		public nmCoreCls(string tag)
		
		{
			Init(tag);
		}

		public nmCoreCls() : this(null) { }

		/// <summary>
		/// The finalizer detaches the external-management handler, stops the dispatcher with a
		/// five-second wait and releases the project source lock unless the project is read-only.
		/// </summary>
		~nmCoreCls()
		{						
			iosoExternalManagement2.ModifyCurrentTask -= new EventHandler_ModifyCurrentTask(iosoExternalManagement2_ModifyCurrentTask);			

			_dispatcher.Stop(5000, true);

			DestroyMainClientObject();

			if (!nmProjInfoCls.ReadOnlyProj)
			{
				nmProjInfoCls.UnlockSource();
			}						
		}

		private void iosoExternalManagement2_ModifyCurrentTask(nmSharedConst.nmTaskModifyType modifyType)
		{
			AddToLog("iosoExternalManagement2_ModifyCurrentTask: started");
			if (null == m_ProjInfo || !m_ProjInfo.Tasks.SelectedExists)
			{
				AddToLog("iosoExternalManagement2_ModifyCurrentTask: null == m_ProjInfo || !m_ProjInfo.Tasks.SelectedExists");
				return;
			}

			// The copy of the task is taken only once, so repeated modifications keep the state
			// from before the first one.
			if (null == m_ProjInfo.Tasks.PreReworkModeTaskCopy)
			{
				m_ProjInfo.Tasks.PreReworkModeTaskCopy = m_ProjInfo.Tasks.SelectedTask.CreateCopy(true);
			}

			CalculatedTaskModified(WindowOwner ?? Form.ActiveForm, (int)modifyType);

			AddToLog("iosoExternalManagement2_ModifyCurrentTask: waiting...");
			// Blocks, pumping in 100 ms steps, until the revision transaction copy is cleared or
			// the application begins exiting.
			while (null != ProjInfo.Tasks.RevogrTransactionTaskCopy)
			{
				if (iosoExternalManagement.IsApplicationExiting)
				{
					AddToLog("iosoExternalManagement2_ModifyCurrentTask: iosoExternalManagement2.isApplicationExiting");
					break;
				}

				nmThreadHlpr.WaitMSec(100, true);
			}
			AddToLog("iosoExternalManagement2_ModifyCurrentTask: finished");
		}		

		public void SetRegInfo(norteNo.nmRegInfo RegInfo)
		{
			this.RegInfo = RegInfo;
		}

		public bool IsError
		{
			get
			{
				return m_pmBraker.IsAbortImmediately;
			}
		}

		
		

		private string _sessionId = nmSessionId.Format(_coreId, "0");
		private bool _clearCache = true;


		/// <summary>
		/// Runs before any start. Returns true only when the network helper is not locked; an
		/// exception from the lock check is logged and treated as locked, so the user is warned and
		/// the start is refused after a one-second pause.
		/// </summary>
		private bool PreStart(string logPrefix)
		{
			// The input protocol map is static and shared by all thread cores, so it is emptied
			// before each run.
			nmThreadCore.nmThreadCoreCls.ModelInputProtocolMap.Clear();
			nmNetworkTools.nmNtwrkClient.SetState(0);
			

			try
			{
				if (!COMNtwrkHlprClassSingleton.IsLocked)
				{
					return true;
				}
			}
			catch (Exception e)
			{
				AddToLog("ASSERT! PreStart catch COMNtwrkHlprClassSingleton.Instance: " + e.Message);
			}

			nmNtwrkClient.SetState(1);
			AddToLog("WARNING! " + logPrefix + ": COMNtwrkHlprClassSingleton locked.");
			nmMessageBox.ShowWarning("Cannot run because the old calculation is continued.\r\nIf the wait time becomes more than one minute we recommend that you interrupt this IOSO application through the Windsass Task Manager or another Process Explorer and notify the IOSO developers.");
			System.Threading.Thread.Sleep(1000);
			return false;
		}

		public bool DoVerbParametricStudioRun(Control wndOwner, bool isPointRecalculation = false, bool bSkipLongChecking = false)
		{
			AddToLog("DoVerbParametricStudioRun");

			bool ret = false;

			// Only one run of either kind may be in progress; the two flags also cover the window
			// before IsRunning becomes true.
			if (IsRunning || _DoVerbTaskRun_Runned || _DoVerbParametricStudioRun_Runned)
			{
				return false;
			}

			if (!PreStart("DoVerbParametricStudioRun"))
			{
				return false;
			}

			_DoVerbParametricStudioRun_Runned = true;
			try
			{
				ret = DoVerbParametricStudioRunInternal(wndOwner, isPointRecalculation, bSkipLongChecking);
			}
			catch (Exception ex)
			{
				AddToLog("ERROR! DoVerbParametricStudioRun: " + ex.Message + "\r\nStack: " + ex.StackTrace);
			}
			// The flag is cleared even when the internal call throws, because the exception is
			// caught and logged above.
			_DoVerbParametricStudioRun_Runned = false;

			return ret;
		}

		private bool CheckAnsysLocalState()
		{
			// Only ANSYS models on the local host are checked: the file named by the first line of
			// the first input file must open for writing, otherwise the run is refused. A missing
			// file passes.
			foreach (nmModelInfo mi in m_ProjInfo.Models)
			{
				if (nmModelTypeGuides.ANSYSModelW32 != mi.ModelTypeGuid && nmModelTypeGuides.ANSYSModelW64 != mi.ModelTypeGuid)
				{
					continue;
				}

				if (mi.IP == "127.0.0.1" || string.Compare(mi.IP, "localhost", true) == 0)
				{
					nmDataFileInfo inFile = mi.InFiles[0];
					nmLinePos linePos = inFile.LinesCash.Lines[0];
					string fileName = inFile.FileTempate.Substring(linePos.Pos, linePos.Len);
					if (File.Exists(fileName))
					{
						try
						{
							File.OpenWrite(fileName).Close();
						}
						catch (Exception)
						{
							ShowMessageBoxErr(string.Format(nmMUISupport.csErrMsg_CheckAnsysLocalState, mi.Name, fileName));
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Walks up to the top-level control and casts it to a Form; a UserControl is resolved
		/// through ParentForm instead.
		/// </summary>
		private Form FormFromControl(Control ctl)
		{
			if (ctl is Form)
			{
				return (Form)ctl;
			}

			if (ctl is UserControl)
			{
				return ((UserControl)ctl).ParentForm;
			}

			while (null != ctl.Parent)
			{
				ctl = ctl.Parent;
			}

			return (Form)ctl;
		}

		private bool DoVerbParametricStudioRunInternal(Control wndOwner, bool isPointRecalculation = false, bool bSkipLongChecking = false)
		{
			AddToLog("DoVerbParametricStudioRunInternal");
			m_bDoVerbUserBreak = false;

			ReinitCalcInfo();

			WindowOwner = wndOwner;

			if (!ProjExists || IsRunning)
			{
				return false;
			}			
			
			if (!CheckProjectReadonly()) { return false; }
			if (!CheckDataFileIntersect()) { return false; }
			if (!CheckModels()) { return false; }
			if (IsTaskInPreworkMode()) { return false; }
			// The checks run in order and each stops the start at the first failure; the service
			// is started only after the cheap local checks, so later failures must call
			// StopService.
			if (!StartCache(false)) { return false; }
			if (!norteNo.nmRegInfo.IsActivated())
			{
				ShowMessageBoxErr(string.Format(nmMUISupport.csErrMsg_LicenseLimit_CalcForbidden));
				return false;
			}
			if (!CheckAnsysLocalState()) { return false; }

		    StartService();

			// Pinging agents and comparing module versions can be slow, so callers may skip them.
			if (!bSkipLongChecking)
			{
				if (!PingCPUMasterNodes()) { StopService(); return false; }
				if (!CheckCalcModuleVersions()) { StopService(); return false; }
			}

			if (!CalcNodeInit(nmCalcType.Param)) { StopService(); return false; }

			m_bIsCalcIterEnd = false;
			m_pmBraker.Init();

			ProjTmpInfoClear();
			AddToLog("DoVerbParametricStudioRun: генерируем новое параметрическое исследование.");
			m_CalcType = nmCalcType.Param;
			AddToLog("DoVerbParametricStudioRun: инициализируем контрол статуса");

			_startCoreNumber = 0;
			RaiseBeforeParamCalculation();

			// The calculation thread gets a clone of the current culture with "." as decimal
			// separator, so numbers it formats or parses do not depend on the user's regional
			// settings.
			_paramCalcThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.StartParamCalcThreadFunc));
			System.Globalization.CultureInfo _curculture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
			_curculture.NumberFormat.NumberDecimalSeparator = ".";
			_paramCalcThread.CurrentCulture = _curculture ;
			_paramCalcThread.Name = "main param calc core thread";
			nmShared.nmWindowsFormsExtensions.SetTaskbarProgressState(FormFromControl(WindowOwner), Windows7Taskbar.ThumbnailProgressState.Normal);
			nmShared.nmWindowsFormsExtensions.Status = nmMUISupport.IOSO_CalcStationStatus_Running;
			nmShared.nmWindowsFormsExtensions.CalcStatusMessage = "";

			AddToLog("DoVerbParametricStudioRun: Запуск параметрического исследования(NewClientThread.Start)");
			// The flag is set before Start so the new thread sees it.
			_isPointRecalculation = isPointRecalculation;
			_paramCalcThread.Start();

			// Returns whether the thread reports as running right after start, not whether the
			// study succeeded.
			return ParamCalcIsRunning;
		}

		private bool CheckDataFileIntersect()
		{
			return true;
		}

		private bool CheckModels()
		{
			if (null == m_ProjInfo)
			{
				return false;
			}

			if (!nmProjInfoCls.CheckPythonModelSrc(m_ProjInfo))
			{
				return false;
			}

			foreach (nmModelInfo mi in m_ProjInfo.Models)
			{
				if (mi.ApproximationModel.Use && mi.ApproximationModel.CalcMode == nmProjInfo.iosoApproximationModelClient.CalcModes.External)
				{
					if (!File.Exists(mi.ApproximationModel.ExeFile))
					{
						ShowMessageBoxErr(string.Format(nmMUISupport.csErrMsg_CheckedApprModelExeFileNotFound, mi.Name, mi.ApproximationModel.ExeFile));
						return false;
					}
				}

				// В моделе нет выходных файлов -это не информация об ошибке. 
				// Запись есть только в оболочке, а данные не передаются из ИОСО и работа полноценна, но в оболочке н 
				// тображаются выходные параметры (каких нет). 
				// В это время нужна возможность идти работать с другими частями проекта (агенты).
				if (mi.OutFiles.Count == 0 && DialogResult.Yes != ShowMessageBox(string.Format(nmMUISupport.csErrMsg_CheckModels_NoOutFiles, mi.Name), nmMUISupport.csErrMsg_CheckModels_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, true))
				{
					return false;
				}

				// A loop model needs at least one model inside it and skips the connection check
				// below.
				if (nmModelTypeGuides.Loop == mi.ModelTypeGuid)
				{
					var loopModels = m_ProjInfo.CollectLoopModels(mi);
					if (0 == loopModels.Count)
					{
						ShowMessageBoxErr(nmMUISupport.csErrMsg_EmptyLoop);
						return false;
					}
					else
					{
						continue;
					}
				}

				// Outside optimization mode each model must have at least one process on its
				// checked connections.
				if (nmSharedConst.nmProjectMode.Optimization != ProjectMode && m_ProjInfo.ModelsProcesses.List[(int)mi.ID].ProcessesCount(m_ProjInfo.ModelsProcesses.MaxProcesses) <= 0)
				{
					ShowMessageBoxErr(string.Format(nmMUISupport.csErrMsg_NoCheckedModelConnections, mi.Name));
					return false;
				}
			}

			int optimType = norteNo.nmActivationHelper.GetOptimType();
			// When the licence allows neither the approximation nor the optimization type, an
			// approximation model may have at most three output parameters in total across its
			// output files; the fourth one refuses the run.
			if (norteNo.nmActivationHelper.GetAproxType() < 1 &&
				optimType < 1 )
			{
				foreach (nmModelInfo mi in m_ProjInfo.Models)
				{
					if (mi.ApproximationModel.Use)
					{
						int prmTwo = 0;
						foreach (nmDataFileInfo df in mi.OutFiles)
						{
							prmTwo += df.Params.Count;
							if (prmTwo > 3)
							{
								ShowMessageBoxErr(
									string.Format(nmMUISupport.csErrMsg_StandardApproxLicenseButMultiparamModelExists, mi.Name));
								return false;
							}
						}
					}
				}

				// Проверка аппроксимации в порядке
			}

			return true;
		}

		private bool CheckProjectReadonly()
		{
			if (null == m_ProjInfo)
			{
				return false;
			}

			if (!nmProjInfoCls.ReadOnlyProj && !SharedData.ReadOnlyApp)
			{
				return true;
			}

			ShowMessageBoxErr(nmMUISupport.csErrMsg_ReadonlyProject);
			return false;
		}

		#region --CHECK PORTS--
		private bool CheckPortsConflicts()
		{
			return true;
		}
		#endregion

		private bool ConnectionSSLTest(nmShared.lornetroTCPConnectionInfo connection)
		{
            string hostname = connection.IP;

			// Asks the agent over UDP whether it uses SSL, with a 3000 ms timeout; the run is
			// refused if there is no answer or the agent's SSL setting differs from the
			// connection's.
			nmNetworkTools.AgentSSLStateAnswerPacket udpPacket = nmNetworkTools.udpRequestHelper.SSLStateRequest(hostname, 20022, 20023, 3000);
			if (udpPacket.IsErrorPacket)
			{
				nmMessageBox.Show($"{connection.ToString()} - {string.Format(nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional1_SSL, hostname)}");
				return false;
			}

			if (connection.UseSSL != udpPacket.SslIsUsed)
			{
				nmMessageBox.Show($"{connection.ToString()} - " + (udpPacket.SslIsUsed ? 
					string.Format(nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional1_SSL_1, hostname) : 
					string.Format(nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional1_SSL_2, hostname)));
				return false;
			}

			return true;
		}

		private bool PingCPUMasterNodes()
		{
			// Projects fed from the client are not pinged.
			if (nmProjDataExchangeType.FromClient == m_ProjInfo.Type)
			{
				return true;
			}

			List<lornetroTCPConnectionInfo> sslChecklist = new List<lornetroTCPConnectionInfo>();

			RaiseBeforeCheckPing(this);
			try
			{
				using (dlgPingAgentLocator pingDlg = new dlgPingAgentLocator())
				{
					Dictionary<string, IConnectionInfo> connections = lornetroConnectionInfoHelper.LoadList();
					List<string> checklist = new List<string>();
					// Outside approximation mode each model must name a known connection; only
					// agent-locator connections are pinged, and only TCP ones get the SSL check.
					if (m_ProjInfo.Mode != nmSharedConst.nmProjectMode.Approximation)
					{
						foreach (nmModelInfo mModel in m_ProjInfo.Models)
						{
							if (connections.ContainsKey(mModel.connectionSettingsUID))
							{
								IConnectionInfo ci = connections[mModel.connectionSettingsUID];
								if (ci.UseAgentLocator)
								{
									checklist.Add(mModel.IP + ":" + mModel.Port.ToString());
									if (ci.ConnectionMode == IosoConnectionModes.TCPRaw)
									{
										sslChecklist.Add((lornetroTCPConnectionInfo)ci);
									}
								}
							}
							else
							{
								ShowMessageBoxErr(string.Format(nmMUISupport.csCheckPing_ConnectionNotFound_Err, mModel.connectionSettingsUID, mModel.Name), nmMUISupport.csCheckPing_ConnectionNotFound_ErrCaption);
								return false;
							}

						}
						if (checklist.Count > 0)
						{
							// The ping dialog is shown only when external management is off or
							// visible; the SSL check still runs in either case.
							if (!iosoExternalManagement.Started || iosoExternalManagement.Visible)
							{
								if (DialogResult.OK != pingDlg.ShowDialog(WindowOwner, checklist))
								{
									ShowMessageBoxErr(nmMUISupport.csDeleteParam_PingFail, nmMUISupport.csDeleteParam_PingFailCaption);
									return false;
								}
							}
						}
						
						foreach (lornetroTCPConnectionInfo ti in sslChecklist)
						{
							if (!this.ConnectionSSLTest(ti))
							{
								return false;
							}
						}
					}
					else //(m_ProjInfo.Mode == nmSharedConst.nmProjectMode.Approximation)
					{
						m_ProjInfo.CheckAndMergeConnectionsIfNeed();

						Dictionary<string, IConnectionInfo> lstMapped = new Dictionary<string, IConnectionInfo>();
						// In approximation mode every checked connection of every model is
						// collected once by its unique ID, so a connection shared by several
						// models is pinged once.
						foreach (nmModelInfo mModel in m_ProjInfo.Models)
						{
							foreach (nmProjInfo.lornetroModelProcesses.ConnectionInfo ci in m_ProjInfo.ModelsProcesses.List[(int)mModel.ID].Connections.Values)
							{
								if (ci.Checked)
								{
									string uId = ci.Connection.GetUniqID();
									if (!lstMapped.ContainsKey(uId))
									{
										IConnectionInfo src = lornetroConnectionInfoHelper.LoadConnection(uId);
										if (null != src)
										{
											if (src.ConnectionMode == IosoConnectionModes.TCPRaw)
											{
												lornetroTCPConnectionInfo tcpci = (lornetroTCPConnectionInfo)src;
												sslChecklist.Add(tcpci);
											}

											lstMapped.Add(uId, src);
											checklist.Add(uId);
										}
									}

								}
							}
						}

						if (checklist.Count > 0)
						{
							if (DialogResult.OK != pingDlg.ShowDialog(WindowOwner, checklist))
							{
								string checkedUsedProcNames = "";
								if (null != pingDlg.Badhost)
								{
									foreach (string cn in pingDlg.Badhost)
									{
										lornetroNetworkConnectionInfo src1 = (lornetroNetworkConnectionInfo)lstMapped[cn];
										checkedUsedProcNames += src1.Name + "\n\r";
									}
								}
								ShowMessageBoxErr("Не удалось установить соединение.\r\nРасчет не будет запущен. Список соединений не прошедших проверку: \n\r" + checkedUsedProcNames, "Неудачная попытка соединения");

								return false;
							}

							foreach (lornetroTCPConnectionInfo ti in sslChecklist)
							{
								// SSL is tested against the saved connection settings, not the
								// copy loaded for this project; connections absent from the saved
								// list are skipped.
								if (connections.ContainsKey(ti.GetUniqID()))
								{
									if (!this.ConnectionSSLTest((lornetroTCPConnectionInfo)connections[ti.GetUniqID()]))
									{
										return false;
									}
								}
							}
						}

					}
				}
				return true;
			}
			finally
			{
				// The after-ping event is raised on every exit path, including early returns.
				RaiseAfterCheckPing(this);
			}
		}

		public void SetShowModelGUI(uint idModel, bool value)
		{
			AddToLogAssertIf("SetShowModelGUI. Нет проекта.", null == m_ProjInfo);

			// Changes are made under the cores lock so the core array cannot be replaced while
			// each core's copy of the model is updated.
			lock (_arrCores_LocObject)
			{
				if (!IsRunning)
				{
					return;
				}

				if (null == _arrCores || _arrCores.Length == 0)
				{
					AddToLogAssertIf("SetShowModelGUI. Нет массива расчетных ядер или он пуст.", true);
					return;
				}

				foreach (nmThreadCoreCls tc in _arrCores)
				{
					nmModelInfo mi = tc.ProjInfo.Models[idModel];
					AddToLogAssertIf("SetShowModelGUI. Не найдена модель с id = " + idModel.ToString(), null == mi);
					mi.ShowGUI = value;
				}
			}
		}

		private static string ThreadCoreSessionIdByIndex(int i)
		{
			return nmSessionId.ThreadCoreSessionIdByIndex(nmCoreCls._coreId, i);
		}

		public bool DoVerbTaskRun(Control wndOwner)
		{
			bool ret = false;

			AddToLog("DoVerbTaskRun");
			if (IsRunning || _DoVerbTaskRun_Runned || _DoVerbParametricStudioRun_Runned)
			{
				return false;
			}	

			if (!PreStart("DoVerbTaskRun"))
			{
				return false;
			}


			_DoVerbTaskRun_Runned = true;
			try
			{
				_dispatcher.Start();
				ret = DoVerbTaskRunInternal(wndOwner);
			}
			catch (Exception ex)
			{
				AddToLog("DoVerbParametricStudioRun", ex, true);
			}

			// The dispatcher is started before the run and stopped again only if the run did not
			// start, so a successful run keeps it alive.
			if (!ret)
			{
				_dispatcher.Stop(5000, true);	
			}

			_DoVerbTaskRun_Runned = false;

			return ret;
		}

		private void StopEmbeddedOptimizer()
		{
			_embeddedOptimizer.Stop();
		}		

		private bool StartOptimizer(bool internalRestart)
		{
			nmTaskInfo selectedTask = ProjInfo.Tasks.SelectedTask;

			// An internal restart reuses the parameters already collected and raises no
			// before/after input-file events; only the first start refreshes parameters and marks
			// initial points as fully calculated.
			if (!internalRestart)
			{
				nmProjInfoHelper.GetParams(m_ProjInfo, true, false, false, false, null, false);
				nmProjInfoHelper.GetParams(m_ProjInfo, false, false, true, false, null, false);

				// A point already flagged as fully calculated is never re-evaluated; the flag is
				// only ever raised here, not cleared.
				foreach (nmTaskInitialPointInfo pi in selectedTask.InitialPoints)
				{
					if (!pi.bFullCalculatedPoint)
					{
						pi.bFullCalculatedPoint = nmProtocolPoint.IsFullCalculatedPoint(pi.InParams, pi.OutParams);
					}
				}

				RaiseBeforeCreateOptimizerInFile();
			}

			AddToLog("RestartOptimizer: генерируем новое оптимизационное исследование.");
			AddToLog("RestartOptimizer: Готовим входной файл данных для оптимизатора.");
			OptDataIn OptimizerDataIn;
			try
			{
				OptimizerDataIn = this.OptimizerGetDataInStruct();

				this.LogParallel_TaskFile(OptimizerDataIn, selectedTask.OptData);

                // With no active thread cores on an internal-exchange project there is nothing
                // left to compute, so the run is broken off here instead of starting an optimizer
                // with no work.
                if (GetActiveThreadCoreCount() == 0 
					&& nmProjDataExchangeType.Internal == m_ProjInfo.Type
				)
				{
					DoVerbBreakInternal(true);//Всё - нечего считать больше.							
						
                    return false;
				}
			}
			catch (Exception e)
			{
				AddToLog("RestartOptimizer Error: подготовка входной файл данных для оптимизатора закончилась неудачей! текст ошибки: " + e.Message);

				if (e is nmException)
				{
					ShowMessageBoxErr(e.Message, ((nmException)e).CaptionText);
				}
				else
				{
					ShowMessageBoxErr(e.Message);
				}

				DoVerbBreakInternal(true);
				return false;
			}


			try
			{
				AddToLog("RestartOptimizer: записываем входной файл данных для оптимизатора.");

				selectedTask.SetInitPntIndexes();

				// For a non-IOSO algorithm the property object is filled from the description (a
				// string for an embedded algorithm, a file path otherwise) and pushed back into
				// the algorithm before its properties are written to the task file.
				if (selectedTask.Algorithms.CurrentAlgID != nmTaskAlgorithms.IOSOAlgID)
				{
					nmDynamicObject dofmObj = new nmDynamicObject();
					nmOptimizerAlg _curAlg = selectedTask.Algorithms.CurrentAlg;
					if (_curAlg.isEmbedded)
					{
						dofmObj.LoadPropertiesFromLORNETROOptDescString(_curAlg._PathToDescFile);
					} 
					else
					{
						dofmObj.LoadPropertiesFromLORNETROOptDescFile(_curAlg._PathToDescFile);
					}
						
					dofmObj.SetOptimizerAlgObject(_curAlg);					
					
					dofmObj.UpdateOptimizerAlgObjectProperties();
					dofmObj = null;
				}					

				if (!selectedTask.Algorithms.CurrentAlg.isEmbedded)
				{
                    string optExeName = selectedTask.Algorithms.CurrentAlg._NonParallelExeName;
                    // This executable name is swapped for another before being handed to the
                    // optimizer; the parallel name is passed through unchanged.
                    if (string.Equals(optExeName, "optim_nm.exe"))
                    {                        
                        optExeName = "OPTIM.exe";                        
                    }
                    m_nmoOptimizer.OptExeFileName_NM = optExeName;
					m_nmoOptimizer.OptExeFileName_PM = selectedTask.Algorithms.CurrentAlg._ParallelExeName;
                    m_nmoOptimizer.ClearGarbageProcesses();					
				}

				AddToLog2("SaveOptTaskFile");
				nmTaskInfo ti = m_ProjInfo.Tasks.SelectedTask;							

				if (ti.iEndedCalcCnt == 0 && OptimizerDataIn.iPlanPointsCount != 0)
				{
					ti.OptData.arrdRealParam = null;
					ti.OptData.arriIntParam = null;
					ti.OptData.arrPlanExperimentPoints = null;
					OptimizerDataIn.iPlanPointsCount = 0;
				}

				m_nmoOptimizer.SaveOptTaskFile(OptimizerDataIn, ti.iEndedCalcCnt != 0, ti.OptData, ti.Algorithms.CurrentAlg._sProperties);

				AddToLog("RestartOptimizer: запись входного файла данных для оптимизатора успешна.");
			}
			catch (Exception e)
			{
				AddToLog("RestartOptimizer Error: запись входного файла данных для оптимизатора окончилась неудачей. Текст ошибки: " + e.Message + Environment.NewLine + e.StackTrace);
				ShowMessageBoxErr(e.Message);
				DoVerbBreakInternal(true);
				return false;
			}

			if (!internalRestart)
			{
				RaiseAfterCreateOptimizerInFile();
			}

			try
			{
				// An embedded algorithm runs in-process; otherwise the external optimizer runs in
				// dialogue mode for optimization projects and in batch mode for every other
				// project mode.
				if (
					selectedTask.Algorithms.CurrentAlg.isEmbedded
						? !StartEmbeddedOptimizer(OptimizerDataIn)
						: !m_nmoOptimizer.StartOptimizer(
							(nmSharedConst.nmProjectMode.Optimization == ProjectMode) 
								? nmOptimizerMode.NM
								: nmOptimizerMode.PM, 
							selectedTask.Algorithms.CurrentAlg._sUniqID)
				)
				{
					DoVerbBreakInternal(true);
					return false;
				}
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				// This COM error code is handled as "no free network licences": the abort flag is
				// set first, so IsError reports true, and only then is the run broken off.
				if (-2147220974 == e.ErrorCode)
				{
					m_pmBraker.SetAddStatus(ProgrammStatus.psAfterErrorRunModel);
					AddToLog("RestartOptimizer Error: Нет свободных сетевых лицензий. Текст ошибки: " + e.Message);
					ShowMessageBoxErr(nmMUISupport.csErrMsg_LicenseLimit_Network_FreeNotFound);
					DoVerbBreakInternal(true);
					return false;
				}


				// This COM error code is handled as a licence that could not be decrypted, and
				// shows the same message as an unactivated licence.
				if (-2147220990 == e.ErrorCode)
				{
					m_pmBraker.SetAddStatus(ProgrammStatus.psAfterErrorRunModel);
					AddToLog("RestartOptimizer Error: Не смогли расшифровать лицензию. Текст ошибки: " + e.Message);
					ShowMessageBoxErr(nmMUISupport.csErrMsg_LicenseLimit_CalcForbidden);
					DoVerbBreakInternal(true);
					return false;
				}


				// Any other COM failure while starting the optimizer also sets the abort flag
				// before breaking, so every failed start leaves IsError true.
				m_pmBraker.SetAddStatus(ProgrammStatus.psAfterErrorRunModel);
				AddToLog("RestartOptimizer Error: запись входного файла данных для оптимизатора окончилась неудачей 1. Текст ошибки: " + e.Message);
				ShowMessageBoxErr(e.Message);
				DoVerbBreakInternal(true);
				return false;

			}
			catch (System.Net.Sockets.SocketException e)
			{
				m_pmBraker.SetAddStatus(ProgrammStatus.psAfterErrorRunModel);
				AddToLog("RestartOptimizer Error: запись входного файла данных для оптимизатора окончилась неудачей 2. Текст ошибки: " + e.Message);
				ShowMessageBoxErr(nmMUISupport.csCoreCls_LostConnectionToLicServer + " " + nmMUISupport.csErrAdditionalInfo + " " + e.Message);
				DoVerbBreakInternal(true);
				return false;
			}
			catch (Exception e)
			{
				m_pmBraker.SetAddStatus(ProgrammStatus.psAfterErrorRunModel);
				AddToLog("RestartOptimizer Error: запись входного файла данных для оптимизатора окончилась неудачей 3. Текст ошибки: " + e.Message + "\n\t " + e.StackTrace);
				ShowMessageBoxErr(e.Message);
				DoVerbBreakInternal(true);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Завершает работу оптимизатора
		/// </summary>
		private void StopOptimizer(nmOptimizerLib.nmOptimizer.StopContexts context = nmOptimizerLib.nmOptimizer.StopContexts.OptimizerUnplanedStop)
		{
			m_nmoOptimizer.StopOptimizer(context);
		}	
		

	}
}
