namespace nmThreadCore {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;
	using System.Threading;

	using nmNetworkTools;
	using nmProjInfo;
	using iosoLog;
	using nmShared;

	using nmMUI;

	using nmSharedConst;

	/// <summary> Это класс имеющий в себе все переменные и методы, необходимые для запуска расчета одного варианта одного дизайна </summary>
	public partial class nmThreadCoreCls
	{
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		public nmThreadCoreCls(uint coreID, nmCPUDef cpuDef, string coreName, string specialModelCalcSessionID, int specialModelNodeParallelCalcCount)
		{
			_specialModelCalcSessionID = specialModelCalcSessionID;
			_specialModelNodeParallelCalcCount = specialModelNodeParallelCalcCount;

			_uiCoreID = coreID;
			this.CpuDef = cpuDef;
			this.CoreName = coreName;

			// Each core writes its own log file named after the core, and the log exists before
			// Init() runs.
			m_Log = new nmLog(nmLogFileName.GenCoreLogFileName(CoreName), false, true);
			Init();
		}
        public void SetRegInfo(norteNo.nmRegInfo RegInfo)
        {
            this.RegInfo = RegInfo;
        }

		public override string ToString() {
			// The protocol part shows "empty" while there is no protocol point.
			return String.Join(";",
				CoreName,
				"Number: " + CoreNumber.ToString(),
				"ID: " + _uiCoreID.ToString(),
				"Protocol: " + (m_ProjInfo.ParamStudioProtocol.Count == 0 ? "empty" : CurrentProtocolPointUniqName)
			);
		}

		/// <summary>    Входные данные  </summary>
		public nmOptimizerLib.AMDataIn InData { get { return ProjInfo.InData; } set { ProjInfo.InData = value; } }
		public int CoreNumber { get { return ProjInfo.CoreNumber; } }

		public int SpecialModelNodeParallelCalcCount { get { return _specialModelNodeParallelCalcCount; } }
		public string SpecialModelCalcSessionID { get { return _specialModelCalcSessionID; } }

		protected ProgramManager m_pmBraker = new ProgramManager();
		protected nmProjInfoCls m_ProjInfo;

		//кэша проекта ( во время расчёта будет запрещена запись в базу данных)
		private nmProjInfoCls _projInfoBase;

		protected nmCalcType m_CalcType;

		protected int m_iOutFilesCnt;
		public bool CheckCalcSessionMark = true;

		protected bool m_bIsTerm;

		protected nmProjInfoCls _pointForRestart;

		protected nmNtwrkClient m_nClnt;


		private nmExecuteModelEngine _pyt_engine;

		/// <summary> Модели закончили расчет или посылали сообщение об ошибке?
		/// И после все остальные модели, прислали сообщение о том что они остановлены или их тоже пропустили</summary>
		private bool isCalcIterEnd
		{
			get { return _isCalcIterEnd; }
			set { _isCalcIterEnd = value; }
		}
		private bool _isCalcIterEnd = false;
		protected bool m_bTermAfterCalcEnd = false;

		protected nmCrashIncident _abnormal = null;
#endif

		private nmProtocolPoint.AditionalInfo _info = new nmProtocolPoint.AditionalInfo();

#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		public List<string> CurrentPointFilesTmpDirs = new List<string>();

		protected RvgrType m_CurRvgrType;

		protected norteNo.nmRegInfo RegInfo = null;
#endif

		#region Designs calculation management
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private bool _specialModelIsLastPointOnIteration = false;

		/// <summary> Код ядра </summary>
		private uint _uiCoreID;
		/// <summary> Cpukвота</summary>
		private nmCPUDef _cpuDef;
		/// <summary> Log - объект </summary>
		protected iosoLog.nmLog m_Log = null;
		/// <summary> Окно управления </summary>
		protected Control m_WindowOwner;
		/// <summary> Не удалять в процессе расчета папки для расчета точки </summary>
		public bool NoClearCurrentPointFilesTmpDir = false;

		private bool _bStopCalcFlag = false;

		public bool IgnoreCheckRunModelEnabled = false;

		private bool _bIsReadyForCalcFlag = true;

		protected object _runLocker = new object();


		private bool _cacheLoaded = false;
#endif
		public const int DisconnectedServerTimiout = 10;
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private nmServerTimeoutWaiting m_ServerTimeoutWaiting;
		private bool m_bIsRuning_OnNtwrlErrServerTimeout = false;
#endif
		#endregion
		#region Parametric studies algorithm support
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		public const string csSelective = "Selective";
		public object Tag = null; // Идентификатор запуска, например для авторасчетов
		protected int _callIndex = -1;
		protected int _iterationIndex = -1;
#endif
		#endregion
		#region Events management
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private object OnOutFileContentAvailableLock = new object();
		private object objAfterCalcModelLocker = new object();
		private object ModelTerminatedLock = new object();

		private bool m_bOnNtwrlErrRuning = false;
		/// <summary> Свойство определяет, была ли ошибка в работе модели </summary>
		protected bool m_bExceptNotCorrect = false;
#endif
		#endregion
		#region NetworkClient management
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private const string ModelConnectionLogFileName = "ModelProcesses.txt";

		/// <summary> Указывает что надо очищать/не очищать клиентские лог-файлы </summary>
		protected bool m_bNeedClearClientLog = true;
		/// <summary> Поток проведения расчета для NetworkClient </summary>
		System.Threading.Thread _ClientThread;
		/// <summary> Идентификатор запущенного ClientThread </summary>
		int _ClientThreadId;
		/// <summary> Признак того, что надо терминировать все модели </summary>
		protected bool m_bTerminateAllModelsRuning = false;
		/// <summary> Флаг исключает повторную обработку TermOrRestartModels(true) (для кнопки "Stop")</summary>
		private bool m_bDialogRunning = false;
		private object objLock_DialogRunning = new object();

		public bool NeedClearCache = true;

		protected object TerminateAllModelsLock = new object();
		protected object oDoVerbBreakInternalLock = new object();
		private object _objLock_MakeAbnormalPoint = new object();

		private string _specialModelCalcSessionID = "";
		private int _specialModelNodeParallelCalcCount = 1;
		private string _sCoreName = "";

		public const string AbnormalHtmlMsgSign_i_f_m = "[i_f_m]";
#endif

		#endregion
		#region Calc Time Limit
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		protected Dictionary<uint, HashSet<nmModelSafeFileInfo>> _modelSafedFiles = new Dictionary<uint, HashSet<nmModelSafeFileInfo>>();
#endif

		#endregion
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private System.Timers.Timer m_timerCalcPointLimit = null;
		private int m_timerCalcPointLimitElapsed = 0;
		private ArrayList m_timerModelList = new ArrayList();
		private bool m_checkCalcPointTimeLimitIsRuning = false;
		private object _CheckCalcPointTimeLimitSYNC = new object();
#endif
		#region Кэш проектов
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		public ThreadSafeSharedValueManager _ps_shared_values = new ThreadSafeSharedValueManager();
#endif

		#endregion

#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private Dictionary<nmFileParamInfo, string> _paramsVarNameCache = new Dictionary<nmFileParamInfo, string>();

		private Dictionary<string, IConnectionInfo> _connectionsCashe = new Dictionary<string, IConnectionInfo>();
		private Dictionary<int, Dictionary<string, int>> ModelsConnectionLockCounters = new Dictionary<int, Dictionary<string, int>>();

		private object _objPointSetupLock = new object();
#endif

		#region Calc Point - public methods

		#region DoVerb
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		/// <summary> Запустить параметрическое исследование </summary>
		public bool DoVerbRun(nmProjInfoCls objProjInfo, Control wndOwner, nmCalcType calcType) // обработчик
		{ 
			// ProjInfo and the owner are assigned before the checks, so they stay set even when
			// the call returns false.
			ProjInfo = objProjInfo;
			WindowOwner = wndOwner;
			// The call fails without starting anything if there is no project, a calculation is
			// already running, or the license limit is exceeded.
			if ( !ProjExists || IsRunning ) {
				return(false);
			}
			if (!CheckLicenseLimit(false))
			{
				return (false);
			}
			m_bIsTerm = false;
			m_pmBraker.Init(); //Устанавливаем признак того, что расчет запущен
			ProjTmpInfoClear();
			ParamPointClear(true);
			AddToLog("DoVerbParametricStudioRun: генерируем новое параметрическое исследование.", false);
			m_CalcType = calcType;
			AddToLog("DoVerbParametricStudioRun: инициализируем контрол статуса", false);
			RaiseBeforeParamCalculation();
			Thread newStartCalcThread = new Thread(StartCalcThreadFunc);
			newStartCalcThread.Name = CoreName;
			// The calculation thread uses a copy of the caller's culture with "." as the decimal
			// separator, so numbers written to and read from model files do not depend on the
			// user's regional settings.
			var newThreadCulture = (System.Globalization.CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
			newThreadCulture.NumberFormat.NumberDecimalSeparator = ".";
			newStartCalcThread.CurrentCulture = newThreadCulture;
			AddToLog("DoVerbParametricStudioRun: Запуск параметрического исследования(NewClientThread.Start)", false);
			newStartCalcThread.Start();
			// Returns the running state right after the thread was started.
			return (IsRunning);
		}
		/// <summary> Остановить расчет точки (bIsTerm = true) или восстановить ее для перезапуска (bIsTerm = false) </summary>
		public bool TermOrRestartModels(bool bIsTerm)
		{
			// Stop and restore run under the braker lock, so they cannot interleave with each
			// other.
			m_pmBraker.Lock();
			try {
				if(bIsTerm) {
					// With no protocol point there is nothing to save, and stopping returns false.
					// In every other case, even after a logged exception, the method returns true.
					if ( 0 == m_ProjInfo.ParamStudioProtocol.Count ) {
						return(false);
					}
					// соханяем расчётные данные точки
					// ставим Finished для полностью рассчитанных моделей
					lock (m_ProjInfo.TmpProjInfo) {
						_pointForRestart = m_ProjInfo.CreateCopy();
						_pointForRestart.TmpProjInfo = m_ProjInfo.TmpProjInfo.CreateCopy();
						_pointForRestart.ParamStudioProtocol = m_ProjInfo.ParamStudioProtocol.CreateCopy();
						AddToLog("TermOrRestartModels. Store the models calc.states:", false);
						// Running models are saved as NotRunning so that a restart runs them
						// again. Finished models keep their state and are not recomputed.
						foreach (nmModelInfo m in _pointForRestart.Models) {
							AddToLog(String.Format("\"{0}\" (ID:{1}) - {2}", m.Name, m.ID, m.CalculationState), false);
							if (iosoModelCalculationState.Running == m.CalculationState) {
								m.CalculationState = iosoModelCalculationState.NotRunning;
							}
						}
						// переносим папку текущей точки
						var p = this.GetCurrentPointFilesTmpDir();
						// The point folder is parked under the same name plus "~". An old parked
						// folder is deleted first, and failures to move or delete are ignored.
						string pTmp = p + "~";
						if ( Directory.Exists(p) ) {
							if ( Directory.Exists(pTmp) ) {
								try {
									nmPath.DirectoryDelete(pTmp, true);
								} catch ( Exception ) {
								}
							}
							try {
								iosoExternalManagement.MoveDirectory(p, pTmp, true);
							} catch ( Exception ) {
							}
						}

						// Both flags are set inside the lock and before the models are terminated,
						// so the handlers already see the stop.
						m_bTermAfterCalcEnd = m_bIsTerm = true;
					}
					// терминируем модели
					TerminateAllModels(true, false, true, false);
				} else {
					if(0 < m_ProjInfo.ParamStudioProtocol.Count) {
						m_ProjInfo.ParamStudioProtocol.Clear();
					}
					// восстанавливаем параметры дизайна
					lock (m_ProjInfo.TmpProjInfo)
					{
						// Restoring expects _pointForRestart to have been filled by an earlier
						// stop.
						m_ProjInfo.TmpProjInfo = _pointForRestart.TmpProjInfo;
						m_ProjInfo.ParamStudioProtocol = _pointForRestart.ParamStudioProtocol;
						m_ProjInfo.Models = _pointForRestart.Models;
						m_bTermAfterCalcEnd = m_bIsTerm = false;
					}
					// переносим папку текущей точки
					string p = this.GetCurrentPointFilesTmpDir();
					string pTmp = p + "~";
					if ( Directory.Exists(pTmp) ) {
						try {
							iosoExternalManagement.MoveDirectory(pTmp, p, true);
						} catch ( Exception ) {
						}
					}
					// This is cleared so the saved point is used for one restore only.
					_pointForRestart = null;
				}
			} catch(Exception err) {
				AddToLog("TermOrRestartModels", err, true);
			} finally {
				m_pmBraker.UnLock();
			}
			return (true);
		}
		/// <summary> Расчет был остановлен? </summary>
		public bool IsTerm
		{
			get { return m_bIsTerm; }
		}
#endif
		#endregion
		#endregion
		#region Callbacks

		#region OnOutFileContentAvailable
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private void m_nClnt_OnOutFileContentAvailable(object sender, int iModelID, string sOutFileName, byte[] arrOutFileContent)
		{
			string sCurrentPointTmpFileName = null;
			// This check runs once without the lock so that late events return without waiting for
			// termination. It runs again after the lock because termination may have happened
			// meanwhile.
			if (!CalcContinues)
			{
				AddToLog(String.Format("OnOutFileContentAvailable: обработка события заблокирована до lock (!EventHandlerEnabled) (ModelID: {0}; CoreName: {1})", iModelID, CoreName));
				return;
			}

			// This handler shares TerminateAllModelsLock with model termination, so a file is
			// never moved into the point folder while models are being terminated. The flag passed
			// by ref lets finally release the lock only if it was really taken.
			var guard_lock = (object)TerminateAllModelsLock;
			bool guard_locked = false;
			try
			{
				Monitor.Enter(guard_lock, ref guard_locked);
				if (null == m_nClnt)
				{
					AddToLog(String.Format("OnOutFileContentAvailable: обработка события заблокирована после lock (null == m_nClnt) (ModelID: {0}; CoreName: {1})", iModelID, CoreName));
					return;
				}
				if (!CalcContinues)
				{
					AddToLog(String.Format("OnOutFileContentAvailable: обработка события заблокирована после lock (!EventHandlerEnabled) (ModelID: {0}; CoreName: {1})", iModelID, CoreName));
					return;
				}
				//Помещаем сразу после проверки CalcContinues
				string out_file_content = Encoding.Default.GetString(arrOutFileContent);
				try
				{
					sCurrentPointTmpFileName = GetCurrentPointTmpFileNameAndCreateDirIfNeed(sOutFileName, true);
					if (String.IsNullOrEmpty(sCurrentPointTmpFileName))
					{
						AddToLog("WARNING! m_nClnt_OnOutFileContentAvailable.GetCurrentPointTmpFileNameAndCreateDirIfNeed('" + sOutFileName + "') => null");
					}
					// The target is removed first so the move does not fail on a file left by an
					// earlier call.
					if (File.Exists(sCurrentPointTmpFileName))
					{
						File.Delete(sCurrentPointTmpFileName);
					}
					nmPath.FileMove(out_file_content, sCurrentPointTmpFileName);
				}
				catch (Exception err)
				{
					AddToLog("m_nClnt_OnOutFileContentAvailable.", err, true);
					// A file handling failure stops all models, not only the one that sent the
					// file.
					m_pmBraker.AbortImmediately();
					ShowMessageBox("Computation terminated.\r\nThe file path may be too long or there may be another error handling files.\r\nMessage:\r\n" + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
			}
			finally
			{
				if (guard_locked)
				{
					Monitor.Exit(guard_lock);
				}
			}

			lock (OnOutFileContentAvailableLock)
			{
				// Callbacks arrive on threads that did not get the culture set in DoVerbRun, so
				// the decimal separator is forced to "." before output values are parsed. For
				// example, "1.5" is then read as one and a half even on a locale that uses a
				// comma.
				if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
				{
					var newCulture = (System.Globalization.CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
					newCulture.NumberFormat.NumberDecimalSeparator = ".";
					Thread.CurrentThread.CurrentCulture = newCulture;
				}

				AddToLog(string.Format("OnOutFileContentAvailable: Пришел оут файл имя файла: {0}; номер файла: {1}; ModelID: {2}; CoreName: {3})", sOutFileName, m_iOutFilesCnt, iModelID, CoreName));
				// This counts every arriving file, including ones dropped by the checks below.
				m_iOutFilesCnt++;

				if (!CalcContinues)
				{
					AddToLog(String.Format("OnOutFileContentAvailable: обработка события заблокирована (!EventHandlerEnabled) (ModelID: {0}; CoreName: {1})", iModelID, CoreName));
					return;
				}
				// After the point has ended, or after a stop after calculation end was chosen,
				// late files are counted but not parsed.
				if (isCalcIterEnd || m_bTermAfterCalcEnd)
				{
					return;
				}
				if (!WaitGuiCalcProtocolLoadUnlock())
				{
					return;
				}

				nmModelInfo m = m_ProjInfo.Models.GetItem((uint)iModelID);
				if (null == m)
				{
					AddToLog("OnOutFileContentAvailable. Модель не найдена, id: " + iModelID.ToString(), true);
					return;
				}
				string localPath = "";
				try
				{
					foreach (nmDataFileInfo fi in m.OutFiles)
					{
						// With an approximation model, the incoming name is matched against its
						// output file instead of the file's local path. Case is ignored.
						string localPath_from_fi = (m.ApproximationModel.Use ? m.ApproximationModel.OutFile : fi.LocalPath);
						if (string.Compare(localPath_from_fi, sOutFileName, true) == 0)
						{
							localPath = fi.Name + "(" + sOutFileName + ")";
							if (fi.bCopyFullFile)
							{
								SetCurrentPointTmpFileDataPath(m, fi, sCurrentPointTmpFileName); //В параметрической точке переносим данные в папку параметрического расчета!
							}
							// Binary outputs carry no text parameters, so leaving the loop here
							// skips parameter and transfer filling for them.
							if (nmFileEncoding.Binary == fi.Encoding) //Не преобразуем выходной бинарный файл в строку. Такие файлы передаются полностью.
							{
								break;
							}
							// The content is read again from the point folder, where the file now
							// lies, and decoded with the file's own encoding.
							arrOutFileContent = File.ReadAllBytes(sCurrentPointTmpFileName);
							string out_file_text = nmDataConvert.StringFromByteArray(arrOutFileContent, fi.Encoding);
							// An empty output is an error unless the file allows zero length. The
							// exception goes to the dialog below.
							if ("" == out_file_text || out_file_text.Length == 0)
							{
								if (!fi.bAllowZeroFileLen)
								{
									throw new nmException(-12, nmMUISupport.csFileTemplateNotAllParamsFoundCaption, nmMUISupport.csFileZeroLen);
								}//if
							}
							// Output parameters are filled before transfer parameters for this
							// model. Only the first file matching the name is handled.
							m_ProjInfo.FileOutParamsFill(m, fi, out_file_text, _callIndex);
							m_ProjInfo.ProjTransferParamsFill(m.ID, _callIndex);
							break;
						}
					}
					// This runs even when no output file matched the name.
					SafeFileCheckAndStore(m, sOutFileName, sCurrentPointTmpFileName);

				}
				catch (Exception err)
				{

					nmException nmErr = new nmException(err);
					string errMessage = String.Format(nmMUISupport.csModelErrMessagePrefix, m.Name, localPath);
					// Code -1 comes from reading values out of the file template. Every answer
					// except Yes aborts the whole calculation at once; Yes lets the current
					// calculation finish and then ends it.
					if (nmErr.Code == -1)//i_dataoutfromtemplate - то что-то пошло не так выведем сообщение
					{
						errMessage += nmErr.Message + "\r\n";
						switch (DialogConfirmAbnormalPoint(nmErr.Code, nmErr.CaptionText, errMessage, m.Name, localPath, nmErr.ParamName, nmErr.RefPoint))
						{
							case ConfirmAbnormalPointRetVals.Yes:
								m_bTermAfterCalcEnd = true;
								AddToLog("OnOutFileContentAvailable: NM_ERR_CANNOT_CONVERT_DATA, ConfirmAbnormalPointRetVals.Yes");
								break;
							case ConfirmAbnormalPointRetVals.No:
								AddToLog("OnOutFileContentAvailable: NM_ERR_CANNOT_CONVERT_DATA, ConfirmAbnormalPointRetVals.No");
								m_pmBraker.AbortImmediately();
								break;
							case ConfirmAbnormalPointRetVals.Retry:
								m_pmBraker.AbortImmediately();
								break;
							default:
								m_pmBraker.AbortImmediately();
								break;
						}
					}
					else
					{
						errMessage += err.Message + "\r\n";
						switch (DialogConfirmAbnormalPoint(nmErr.Code == 0 ? 0 : nmErr.Code, nmErr.CaptionText, errMessage, m.Name, localPath, nmErr.ParamName, nmErr.RefPoint))
						{
							case ConfirmAbnormalPointRetVals.Yes:
								m_bTermAfterCalcEnd = true;
								AddToLog("OnOutFileContentAvailable: NM_ERR_UNKNOWN, ConfirmAbnormalPointRetVals.Yes");
								break;
							case ConfirmAbnormalPointRetVals.No:
								AddToLog("OnOutFileContentAvailable: NM_ERR_UNKNOWN, ConfirmAbnormalPointRetVals.No");
								m_pmBraker.AbortImmediately();
								break;
							case ConfirmAbnormalPointRetVals.Retry:
								AddToLogAssertIf("OnOutFileContentAvailable: NM_ERR_UNKNOWN. Сюда с ConfirmAbnormalPointRetVals.Retry приходить не должно", true);
								m_pmBraker.AbortImmediately();
								break;
							default:
								m_pmBraker.AbortImmediately();
								break;
						}
					}
					AddToLog(errMessage, err);
					return;
				}
			}
		}
#endif
		#endregion
		#region AfterCalcModel
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private bool isCurrentCallFinished()
		{
			return this.ProjAllModelsFinished();
		}

		private void m_nClnt_AfterCalcModel(object sender, int iModelID)
		{
			if (!CalcContinues)
			{
				AddToLog(String.Format("m_nClnt_AfterCalcModel: обработка события заблокирована до lock (!EventHandlerEnabled) (ModelID: {0}; CoreName: {1})", iModelID, CoreName));
				return;
			}
			lock (objAfterCalcModelLocker)
			{
				AddToLog(string.Format("m_nClnt_AfterCalcModel ({0}, {1})", iModelID, CoreName));
				if (!WaitGuiCalcProtocolLoadUnlock())
				{
					return;
				}

				// Events for unknown IDs are logged and ignored.
				nmModelInfo m = m_ProjInfo.Models.GetItem((uint)iModelID);
				if (null == m)
				{
					AddToLog("AfterCalcModel. Модель не найдена, id: " + iModelID.ToString(), true);
					return;
				}

				try
				{
					if (!CalcContinues)
					{
						AddToLog(string.Format("m_nClnt_AfterCalcModel: обработка события заблокирована после lock (!EventHandlerEnabled) ({0}, {1})", iModelID, CoreName));
						return;
					}
					if (isCalcIterEnd)
					{
						AddToLog(string.Format("AfterCalcModel: Прервать расчет моделей в текущей итерации, поскольку была остановка итерации (скорее всего по ошибке в OnOutFileContentAvailable ({0}, {1})", iModelID, CoreName));
						return;
					}
					AddToLog("Model " + iModelID.ToString() + " Finished, " + CoreName);
					lock (_info)
					{
						if (_info.Models.ContainsKey(m.ID))
						{
							// Finish times are kept in UTC.
							_info.Models[m.ID].Finish = DateTimeExtension.NowUTC(default(DateTime));
						}
						else
						{
							AddToLog(String.Format("WARNING! m_nClnt_AfterCalcModel. Ядро: '{0}'. Mодель: '{1}', id: {2} не найдена в списке _info.Models.", CoreName, m.Name, m.ID));
						}
					}
					m.CalculationState = iosoModelCalculationState.Finished;//The correct model state is needed for the function 'ProjAllModelsFinished()'

					//Call Cash
					if (!iosoCache.SaveCurrentCall(m_ProjInfo, CoreNumber, _callIndex, m_Log))
					{
						// A failed save throws to the outer catch, so RaiseOnCalcModel and the
						// connection unlock are skipped for this model.
						AddToLogAssertIf("m_nClnt_AfterCalcModel. SaveCurrentCall. Cache saving error", true);
						throw new Exception("Cache saving error");
					}

					AddToLog(String.Format("AfterCalcModel: Before RaiseOnCalcModel ({0}, {1})", iModelID, CoreName));
					RaiseOnCalcModel(iModelID);
					AddToLog(String.Format("AfterCalcModel: After RaiseOnCalcModel ({0}, {1})", iModelID, CoreName));
					try
					{
						if (isCurrentCallFinished())
						{
							AddToLog(String.Format("AfterCalcModel: Расчет точки завершен ({0}, {1})", iModelID, CoreName));
							// This is set only when every model is Finished. From then on, further
							// output files and AfterCalcModel events for this point are ignored.
							isCalcIterEnd = true;
							nmThreadHlpr.GCCollect();
						}
						else
						{
							AddToLog(String.Format("AfterCalcModel: Продолжить расчет моделей в текущей итерации ({0}, {1})", iModelID, CoreName));
						}

						// Connection locks are released only for positive model IDs.
						if(null != m && iModelID > 0)
						{
							ModelConnectionUnlock(m_ProjInfo.Models[(uint)iModelID]);
						}
					}
					catch (Exception err)
					{
						AddToLog("AfterCalcModel 1.", err, true);
					}
				}
				catch (Exception err)
				{
					AddToLog("AfterCalcModel 2.", err, true);
				}
			}
		}
	
		/// <summary>
		/// Returns true when no model is Running, including for an empty model list.
		/// </summary>
		private bool ProjAllModelsAreNotActive()
		{
			foreach (nmModelInfo m in m_ProjInfo.Models)
			{
				if (iosoModelCalculationState.Running == m.CalculationState)
				{
					return (false);
				}
			}
			return (true);
		}
		/// <summary>
		/// Any state other than Finished, such as NotRunning after a stop, counts as unfinished. An
		/// empty list gives true.
		/// </summary>
		private bool ProjAllModelsFinished()
		{
			foreach (nmModelInfo m in m_ProjInfo.Models)
			{
				if (iosoModelCalculationState.Finished != m.CalculationState)
				{
					return (false);
				}
			}
			return (true);
		}
#endif
		#endregion
		#region OnNtwrlErr
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private int m_nClnt_OnNtwrlErr(object sender, int iModelID, int iErrCode, string sErrStr)
		{
			// This is a plain flag, not a lock. An error reported while another one is being
			// handled is dropped with return value 0.
			if (m_bOnNtwrlErrRuning)
			{
				AddToLog("WARNING! OnNtwrlErr: обработка события заблокирована (m_bOnNtwrlErrRuning == true).");
				return (0);
			}
			m_bOnNtwrlErrRuning = true;
			int retVal = 0;
			try
			{
				retVal = OnNtwrlErrInternal(sender, iModelID, iErrCode, sErrStr);
			}
			catch (Exception err)
			{
				AddToLog("Ошибка в OnNtwrlErr!", err, true);
			}
			// The flag is reset even after an exception, because the catch above swallows it.
			m_bOnNtwrlErrRuning = false;
			return (retVal);
		}
#endif
		#endregion
		#region CanDoAction
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private bool m_nClnt_CanDoAction(object sender, long nAction, object data)
		{
			// RaiseCanDoAction is not called when CanWait() is false.
			return CanWait() && RaiseCanDoAction(nAction, data);
		}
#endif
		#endregion
		#region OnModelTerminated
#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		private void m_nClnt_ModelTerminated(object sender, int iModelID)
		{
			lock (ModelTerminatedLock)
			{
				AddToLog("m_nClnt_ModelTerminated, iModelID = " + iModelID.ToString(), false);
				nmModelInfo m = m_ProjInfo.Models[(uint)iModelID];
				if (null == m)
				{
					string errStrNF = "ERROR! m_nClnt_ModelTerminated, iModelID = " + iModelID.ToString() + " not found.";
					AddToLogAssert(errStrNF);
					return;
				}
				// Only a Running model is moved to Finished here. A model that is already Finished
				// or was never started is left as is, so a late termination notice does not change
				// its state.
				if (m.CalculationState != iosoModelCalculationState.Running)
				{
					string errStrst = string.Format("WARNING! m_nClnt_ModelTerminated, Model(id: {0}; name: \"{1}\") statis({2}) is not Started. Ignored."
						, iModelID, m.Name, (int)m.CalculationState);
					AddToLog(errStrst);
					return;
				}
				AddToLog("Model " + m.ID.ToString() + " Finished 2, " + CoreName);
				lock (_info)
				{
					_info.Models[m.ID].Finish = DateTimeExtension.NowUTC(default(DateTime));
				}
				m.CalculationState = iosoModelCalculationState.Finished;
			}
		}
#endif
		#endregion
		#endregion
		#region Events

#if false // repeat of nmThreadCoreCls.EventsAndCallbacks.cs
		/// <summary> Вызывается перед остановкой диалога параметрического исследования (не работает в случае исключений) </summary>
		public event nmCoreEventHandler_BeforeBreakCalculation BeforeBreakCalculation;
		protected virtual bool RaiseBeforeBreakCalculation(bool bSilent)
		{
			AddToLog("ThreadCore: RaiseBeforeBreakCalculation");
			bool cancel = false;
			try
			{
				if (null != BeforeBreakCalculation)
				{
					object[] invoke_out_args = null;
					// The handler reports cancel through the last argument, which is read back
					// from the last element of the returned arguments.
					MTDelegate.Invoke(BeforeBreakCalculation, out invoke_out_args, this, bSilent, cancel);
					cancel = (bool)invoke_out_args[invoke_out_args.Length - 1];
				}
				return (cancel);
			}
			catch (Exception err)
			{
				AddToLog("RaiseBeforeBreakCalculation", err, true);
				// A failing handler counts as cancel.
				return (true);
			}
		}
		/// <summary> Вызывается после остановки диалога параметрического исследования (не работает в случае исключений) </summary>
		public event nmCoreEventHandler_AfterBreakCalculation AfterBreakCalculation;
		protected virtual void RaiseAfterBreakCalculation(bool bSilent)
		{
			AddToLog("ThreadCore: RaiseAfterBreakCalculation");
			try
			{
				if (null != AfterBreakCalculation)
				{
					// Unlike the other events, this one is raised with BeginInvoke.
					MTDelegate.BeginInvoke(AfterBreakCalculation, this, bSilent);
				}
			}
			catch (Exception err)
			{
				AddToLog("RaiseAfterBreakCalculation", err, true);
			}
		}
		/// <summary> Вызывается после возобновления диалога параметрического исследования (не работает в случае исключений) </summary>
		public event nmCoreEventHandler_OnContinueCalculation OnContinueCalculation;
		protected virtual void RaiseOnContinueCalculation()
		{
			AddToLog("ThreadCore: before RaiseOnContinueCalculation");
			try
			{
				if (null != OnContinueCalculation)
				{
					MTDelegate.Invoke(OnContinueCalculation, this);
				}
				AddToLog("ThreadCore: after RaiseOnContinueCalculation");
			}
			catch (Exception err)
			{
				AddToLog("RaiseOnContinueCalculation", err, true);
			}
		}
		/// <summary> Вызывается после посылки сообщения nmNtwrlSSTerminateModel и ожидания остановки всех моделей (если это было необходимо) </summary>
		public event nmCoreEventHandler_OnTerminateAllModels OnTerminateAllModels;
		protected virtual void RaiseOnTerminateAllModels()
		{
			AddToLog("ThreadCore: before RaiseOnTerminateAllModels");
			try
			{
				if (null != OnTerminateAllModels)
				{
					// Stop takes precedence over Abnormal, and Abnormal takes precedence over
					// Normal.
					MTDelegate.Invoke(OnTerminateAllModels, this, m_bIsTerm ? TerminateAllModelsReasons.Stop : (isAbnormal ? TerminateAllModelsReasons.Abnormal : TerminateAllModelsReasons.Normal));
				}
				AddToLog("ThreadCore: after RaiseOnTerminateAllModels");
			}
			catch (Exception err)
			{
				AddToLog("RaiseOnTerminateAllModels", err, true);
			}
		}
		/// <summary> Вызывается перед всеми расчетачасти параметрического исследования (не работает в случае исключений) </summary>
		public event nmCoreEventHandler_BeforeRunModels BeforeRunModels;
		protected virtual bool RaiseBeforeRunModels(int iCallNum)
		{
			AddToLog("ThreadCore: RaiseBeforeRunModels");
			bool cancel = false;
			try
			{
				if (null != BeforeRunModels)
				{
					object[] invoke_out_args = null;
                    MTDelegate.Invoke(BeforeRunModels, out invoke_out_args, this, CalcType, iCallNum, 0, cancel);
					cancel = (bool)invoke_out_args[invoke_out_args.Length - 1];
				}
				return (cancel);
			}
			catch (Exception err)
			{
				AddToLog("RaiseBeforeRunModels", err, true);
				// As with the break event, an exception here cancels the run.
				return (true);
			}
		}
		/// <summary> Вызывается после расчетачасти параметрического исследования (вызывается не всегда!) </summary>
		public event nmCoreEventHandler_AfterRunModels AfterRunModels;
		protected virtual void RaiseAfterRunModels()
		{
			AddToLog("ThreadCore: RaiseAfterRunModels");
			try
			{
				// If the wait fails, AfterRunModels is not raised at all.
				if (!WaitGuiCalcProtocolLoadUnlock())
				{
					return;
				}
				AddToLog("ThreadCore: RaiseAfterRunModels2");
				if (null != AfterRunModels)
				{
					MTDelegate.Invoke(AfterRunModels, this);
				}
			}
			catch (Exception err)
			{
				AddToLog("RaiseAfterRunModels", err, true);
			}
		}

		protected virtual void RaiseOnRunLoopElem(nmModelInfo m, string formula, string formulaCompleted, bool loopExit)
		{
			try {
				Dictionary<string, object> additionalInfo = new Dictionary<string, object>();
				additionalInfo.Add("formula", formula);
				try {
					// formula_completed holds the completed formula and, on a second line, its
					// simplified form. When the formula cannot be parsed, the text is repeated, so
					// the value always has two lines.
					var root = new FormulaNode(formulaCompleted);
					additionalInfo.Add("formula_completed", formulaCompleted + "\r\n" + root.Simplify());
				} catch (Exception) {
					additionalInfo.Add("formula_completed", formulaCompleted + "\r\n" + formulaCompleted);
				}
				additionalInfo.Add("exit", loopExit);
				// count is the current value of the loop iterator parameter.
				additionalInfo.Add("count", m_ProjInfo.TmpProjInfoParamGet(m.LoopIteratorParam.ID));
				// The same info goes with both the init event and the run event for the loop
				// model.
				RaiseOnInitModel((int)m.ID, additionalInfo);
				RaiseOnRunModel((int)m.ID, additionalInfo);
			} catch (Exception err) {
				AddToLog("RaiseOnRunLoopElem", err, true);
			}
		}
		/// <summary> Вызывается перед запуском модели </summary>
		public event nmCoreEventHandler_OnInitModel OnInitModel;
		protected virtual void RaiseOnInitModel(nmModelInfo m)
		{
			RaiseOnInitModel((int)m.ID, null);
		}
		protected virtual void RaiseOnInitModel(int iModelID, object additionalInfo)
		{
			AddToLog("ThreadCore: RaiseOnInitModel");
			try
			{
				if (null != OnInitModel)
				{
					MTDelegate.Invoke(OnInitModel, this, iModelID, additionalInfo);
				}
			}
			catch (Exception err)
			{
				AddToLog("RaiseOnInitModel", err, true);
			}
		}
		/// <summary> Вызывается после запуска модели (решается, можно ли ее перезапустить) </summary>
		public event nmCoreEventHandler_OnRunModel OnRunModel;
		protected virtual void RaiseOnRunModel(nmModelInfo m)
		{
			RaiseOnRunModel((int)m.ID, null);
		}
		protected virtual void RaiseOnRunModel(int iModelID, object additionalInfo)
		{
			AddToLog("ThreadCore: RaiseOnRunModel");
			try
			{
				if (null != OnRunModel)
				{
					MTDelegate.Invoke(OnRunModel, this, iModelID, additionalInfo);
				}
			}
			catch (Exception err)
			{
				AddToLog("RaiseOnRunModel", err, true);
			}
		}
		/// <summary> Вызывается после расчета модели </summary>
		public event nmCoreEventHandler_OnCalcModel OnCalcModel;
		protected virtual void RaiseOnCalcModel(int iModelID)
		{
			AddToLog("Thread Core: RaiseOnCalcModel");
			try
			{
				// Фиксируем, что модель закончила считать
				ChangeModelCheckCalcTimeLimitStatus(iModelID, -1);
				if (null != OnCalcModel)
				{
					MTDelegate.Invoke(OnCalcModel, this, iModelID);
				}
			}
			catch (Exception err)
			{
				AddToLog("RaiseOnCalcModel", err, true);
			}
		}
		/// <summary> Вызывается в случае прекращения расчетачасти параметрического исследования из-за сетевой ошибки </summary>
		public event nmCoreEventHandler_OnNetworkErrorBreak OnNetworkErrorBreak;
#endif
		#endregion
	}
}
