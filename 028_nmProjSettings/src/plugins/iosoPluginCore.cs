using System;
using System.Collections.Generic;

namespace nmProjSettings.plugins
{
	/// <summary>
	/// Handlers return false to reject a run. The status text they get has every space, tab, CR and
	/// LF removed; the log text is passed unchanged.
	/// </summary>
	public delegate bool CheckStatusErrorEventHandler(object sender, string statusFileText, string logFileText);

	///<summary>
	///Инкапсулирует функциональность, связанную с обменом данными с моделью.
	///</summary>
	public class iosoPluginCore
	{
		/// <summary>
		/// Created once in the constructor and reused for every run, so its Started and Received
		/// handlers are wired only once.
		/// </summary>
		private nmProjInfo.iosoSingleCore _singleCore;
		private nmShared.IConnectionInfo _connection;
		private string _projectPath;
		private string _dir;
		private string _integratorExeFileName;
		/// <summary>
		/// Set only by _singleCore_Received while Run is in progress. Every method that calls Run
		/// clears it first and checks it before the network error code.
		/// </summary>
		private bool _statusError;

		///<summary>
		///Сбрасывает имена файлов на значение по-умолчанию.
		///</summary>
		public void ResetFileNamesToDefault()
		{
			// These names are static fields of FileNameCurrenName, so this resets them for every
			// iosoPluginCore instance, not just this one.
			FileNameCurrenName.Status = "status.dat";
			FileNameCurrenName.Log = "log.dat";
			FileNameCurrenName.Input = "in.dat";
			FileNameCurrenName.Output = "out.dat";
			FileNameCurrenName.Template = "in_out.dat";
		}

		///<summary>
		///Имя файла с сообщениями модели.
		///</summary>
		public string LogFileName
		{
			get
			{
				// Reads the shared static name, so a value set through another instance is
				// returned here too.
				return (FileNameCurrenName.Log);
			}
			set
			{
				// Changes the static name for all instances. Output keys built after this use the
				// new name; keys already in a running call's dictionaries keep the old one.
				FileNameCurrenName.Log = value;
			}
		}

		/// <summary>
		/// Replaced on each run with the dictionaries handed to Run, so _singleCore_Received always
		/// reads the current call's files.
		/// </summary>
		private Dictionary<string, string> _inFiles = new Dictionary<string, string>();
		private Dictionary<string, string> _outFiles = new Dictionary<string, string>();

		///<summary>
		///Конструктор класса iosoPluginCore.
		///</summary>
		///<param name="postfix">Суффикс, используемый для идентификации плагина при работе с моделью</param>
		public iosoPluginCore(string postfix)
		{
            // The postfix is passed straight to the core and is not kept by this class.
            _singleCore = new nmProjInfo.iosoSingleCore(postfix);
			_singleCore.Started += new nmProjInfo.iosoCalcModelTransactionStarted(_singleCore_Started);
			_singleCore.Received += new nmProjInfo.iosoCalcModelOutputFileReceived(_singleCore_Received);
		}

		///<summary>
		///Объект решения
		///</summary>
        public nmProjInfo.iosoSingleCore Core => _singleCore;
        /// <summary>
        /// Forwards the core's start notification, and the core gets back whatever the subscriber
        /// returns.
        /// </summary>
        private bool _singleCore_Started(object sender, nmNetworkTools.nmNtwrkClient client)
		{
			return (RaiseStarted(client));
		}

		/// <summary>
		/// Matches by exact string comparison against _dir plus the status file name. Keys must be
		/// built the same way (same directory form and case), or the status check is never
		/// triggered.
		/// </summary>
		private bool _singleCore_Received(object sender, string fileId, string fileText)
		{
			// Only the status file triggers the check; other received files are accepted without
			// inspection.
			if (_dir + FileNameCurrenName.Status == fileId)
			{
				string logText;
				if (!_outFiles.TryGetValue(_dir + FileNameCurrenName.Log, out logText)) logText = "";
				if (!RaiseCheckStatusError(_outFiles[_dir + FileNameCurrenName.Status], logText))
				{
					// Recording the rejection lets the caller return false after Run without
					// showing the network error box as well.
					_statusError = true;
					return (false);
				}
			}
			return (true);
		}

        /// <summary>
        /// Установка плагина. 
        /// Cобытия: проверка статуса, начало счета. 
        /// Однофайловый обмен: никакого обмена не происходит. 
        /// Многофайловый обмен: результаты работы файлы log.dat, status.dat.   
        /// Возвращаемые значения: false - ошибка.
        /// </summary>
        /// <param name="local_path">Имя файла на клиенте.</param>
        /// <param name="connectionSettingsUID">UID-настроек соединения.</param>
        /// <param name="show_gui">GUI-интерфейс модели будет показан.</param>
        /// <param name="projectPath"> Путь к проекту</param>
        /// <param name="command">Команда выполнения</param>
        /// <param name="integratorExeFileName">Имя исполняемого файла интегратора</param>
        /// <param name="ignoreSchedule">игнорирует расписание.</param>
        /// <returns>true, если выполнение команды выполнено успешно, иначе - false.</returns>
        public bool InstallIntegrationModule3(
			string local_path,
			string connectionSettingsUID,
			bool show_gui,
            string projectPath,
			string command,
			string integratorExeFileName,
            bool ignoreSchedule)
		{
			// Must be cleared before Run, because a rejection from an earlier run would otherwise
			// make this one fail at once.
			_statusError = false;
			Dictionary<string, string> inFiles = new Dictionary<string, string>();
			Dictionary<string, string> outFiles = new Dictionary<string, string>();
			_connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(connectionSettingsUID);
			_projectPath = projectPath;
			// The trailing backslash lets file names be appended directly. Example: local_path
			// "C:\models\m.exe" gives _dir "C:\models\" and status key "C:\models\status.dat". For
			// a root path GetDirectoryName returns null, and _dir becomes "\".
			_dir = System.IO.Path.GetDirectoryName(local_path) + @"\";
			_integratorExeFileName = integratorExeFileName;
			// Only the status file is requested here; the other variants also request the log.
			outFiles.Add(_dir + FileNameCurrenName.Status, "");
			// Stored before Run so that _singleCore_Received, called during Run, sees this call's
			// dictionaries.
			_inFiles = inFiles;
			_outFiles = outFiles;
			//выполнение команды
			nmNetworkTools.nmNetErrorInfo err = 
                _singleCore.Run(_connection, local_path, command, null, nmNetworkTools.nmMMExecMode.mmemRun, show_gui, inFiles, outFiles, nmSharedConst.nmFileEncoding.ANSI, ignoreSchedule);
			// A status rejection takes priority over the error code: the subscriber has already
			// judged the run, so no second message is shown.
			if (_statusError == true) return (false);
			// Any code other than NETW_OK is shown to the user as a message box, and the method
			// reports failure.
			if (err.ErrCode != (int)nmSharedConst.nmNetworkLibErrCodes.NETW_OK)
			{
				nmWinControls.nmMessageBox.ShowError(
					nmShared.nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmSharedConst.nmNetworkLibErrCodes)err.ErrCode, err.ErrStr, null)
					);
				return (false);
			}
			return (true);
		}

        /// <summary>
        /// Установка плагина. 
        /// Cобытия: проверка статуса, начало счета. 
        /// Однофайловый обмен: никакого обмена не происходит. 
        /// Многофайловый обмен: результаты работы файлы log.dat, status.dat.   
        /// Возвращаемые значения: false - ошибка.
        /// </summary>
        /// <param name="mi">настройки подключения и модели.</param>
        /// <param name="projectPath"> Путь к проекту</param>
        /// <param name="command">Команда выполнения</param>
        /// <param name="integratorExeFileName">Имя исполняемого файла интегратора</param>
        /// <param name="ignoreSchedule">игнорирует расписание.</param>
        /// <returns>true, если выполнение команды выполнено успешно, иначе - false.</returns>
        public bool InstallIntegrationModule3(nmProjInfo.nmModelInfo mi
            , string projectPath
            , string command
            , string integratorExeFileName
            , bool ignoreSchedule)
        {
            // Unpacks the model info; all behaviour is in the string-based overload.
            return this.InstallIntegrationModule3(
                    mi.LocalPath
                    , mi.connectionSettingsUID
                    , mi.ShowGUI
                    , projectPath
                    , command
                    , integratorExeFileName
                    , ignoreSchedule);
        }

		/// <summary>
		/// Установка плагина. 
		/// Cобытия: проверка статуса, начало счета. 
		/// Однофайловый обмен: никакого обмена не происходит. 
		/// Многофайловый обмен: результаты работы файлы log.dat, status.dat.   
		/// Возвращаемые значения: false - ошибка.
		/// </summary>
		/// <param name="mi">настройки подключения и модели.</param>
		/// <param name="projectPath"> Путь к проекту</param>
		/// <param name="command">Команда выполнения</param>
		/// <param name="integratorExeFileName">Имя исполняемого файла интегратора</param>
		/// <param name="ignoreSchedule">игнорироватьрасписание.</param>

		/// <returns>true, если выполнение команды выполнено успешно, иначе - false.</returns>
		public bool InstallIntegrationModule(
			nmProjInfo.nmModelInfo mi, string projectPath,
			string command,
			string integratorExeFileName,
            bool ignoreSchedule)
		{
			// Unpacks the model info; all behaviour is in the string-based overload.
			return this.InstallIntegrationModule(
				mi.LocalPath
				, mi.connectionSettingsUID
				, mi.ShowGUI
				, projectPath
				, command
				, integratorExeFileName
				, ignoreSchedule);
		}
        /// <summary>
        /// Установка плагина. 
        /// Cобытия: проверка статуса, начало счета. 
        /// Однофайловый обмен: никакого обмена не происходит. 
        /// Многофайловый обмен: результаты работы файлы log.dat, status.dat.   
        /// Возвращаемые значения: false - ошибка.
        /// </summary>
        /// <param name="local_path">Имя файла на клиенте.</param>
        /// <param name="connectionSettingsUID">UID-настроек соединения.</param>
        /// <param name="show_gui">GUI-интерфейс модели будет показан.</param>
        /// <param name="projectPath"> Путь к проекту</param>
        /// <param name="command">Команда выполнения</param>
        /// <param name="integratorExeFileName">Имя исполняемого файла интегратора</param>
        /// <param name="ignoreSchedule">игнорирует расписание.</param>

        /// <returns>true, если выполнение команды выполнено успешно, иначе - false.</returns>
        public bool InstallIntegrationModule(
			string local_path,
			string connectionSettingsUID,
			bool show_gui,
            string projectPath,
			string command,
			string integratorExeFileName,
            bool ignoreSchedule)
		{
			_statusError = false;
			Dictionary<string, string> inFiles = new Dictionary<string, string>();
			Dictionary<string, string> outFiles = new Dictionary<string, string>();
			_connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(connectionSettingsUID);
			_projectPath = projectPath;
			_dir = System.IO.Path.GetDirectoryName(local_path) + @"\";
			_integratorExeFileName = integratorExeFileName;
			// Both log and status are requested, so a status check gets the log text for the same
			// run.
			outFiles.Add(_dir + FileNameCurrenName.Log, "");
			outFiles.Add(_dir + FileNameCurrenName.Status, "");
			_inFiles = inFiles;
			_outFiles = outFiles;
			//выполнение команды
			nmNetworkTools.nmNetErrorInfo err = 
                _singleCore.Run(
				_connection, local_path, command, null, nmNetworkTools.nmMMExecMode.mmemRun, show_gui, inFiles, outFiles, nmSharedConst.nmFileEncoding.ANSI, ignoreSchedule);
			if (_statusError == true) return (false);
			if (err.ErrCode != (int)nmSharedConst.nmNetworkLibErrCodes.NETW_OK)
			{
				nmWinControls.nmMessageBox.ShowError(
					nmShared.nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmSharedConst.nmNetworkLibErrCodes)err.ErrCode, err.ErrStr, null)
					);
				return (false);
			}
			return (true);
		}

        /// <summary>
        /// Установка плагина. 
        /// Cобытия: проверка статуса, начало счета. 
        /// Однофайловый обмен: никакого обмена не происходит. 
        /// Многофайловый обмен: результаты работы файлы log.dat, status.dat.   
        /// Возвращаемые значения: false - ошибка.
        /// </summary>
        /// <param name="mi">настройки подключения и модели.</param>
        /// <param name="projectPath"> Путь к проекту</param>
        /// <param name="command">Команда выполнения</param>
        /// <param name="integratorExeFileName">Имя исполняемого файла интегратора</param>
        /// <param name="ignoreSchedule">игнорировать расписание.</param>

        /// <returns>true, если выполнение команды выполнено успешно, иначе - false.</returns>
        public bool InstallIntegrationModule2(
			nmProjInfo.nmModelInfo mi, string projectPath,
			string command,
			string integratorExeFileName,
            bool ignoreSchedule)
		{
			// Unpacks the model info; all behaviour is in the string-based overload.
			return this.InstallIntegrationModule2(
				mi.LocalPath
				, mi.connectionSettingsUID
				, mi.ShowGUI
				, projectPath
				, command
				, integratorExeFileName
                , ignoreSchedule);
		}

        /// <summary>
        /// Установка плагина. 
        /// Cобытия: проверка статуса, начало счета. 
        /// Однофайловый обмен: никакого обмена не происходит. 
        /// Многофайловый обмен: результаты работы файлы log.dat, status.dat.   
        /// Возвращаемые значения: false - ошибка.
        /// </summary>
        /// <param name="local_path">Имя файла на клиенте.</param>
        /// <param name="connectionSettingsUID">UID-настроек соединения.</param>
        /// <param name="show_gui">GUI-интерфейс модели будет показан.</param>
        /// <param name="projectPath"> Путь к проекту</param>
        /// <param name="command">Команда выполнения</param>
        /// <param name="integratorExeFileName">Имя исполняемого файла интегратора</param>
        /// <param name="ignoreSchedule">игнорироватьрасписание.</param>

        /// <returns>true, если выполнение команды выполнено успешно, иначе - false.</returns>
        public bool InstallIntegrationModule2(
			string local_path,
			string connectionSettingsUID,
			bool show_gui,
            string projectPath,
			string command,
			string integratorExeFileName,
            bool ignoreSchedule)
		{
			_statusError = false;
			Dictionary<string, string> inFiles = new Dictionary<string, string>();
			Dictionary<string, string> outFiles = new Dictionary<string, string>();
			_connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(connectionSettingsUID);
			_projectPath = projectPath;
			_dir = System.IO.Path.GetDirectoryName(local_path) + @"\";
			_integratorExeFileName = integratorExeFileName;
			outFiles.Add(_dir + FileNameCurrenName.Log, "");
			outFiles.Add(_dir + FileNameCurrenName.Status, "");
			_inFiles = inFiles;
			_outFiles = outFiles;
			//выполнение команды
			nmNetworkTools.nmNetErrorInfo err = 
				_singleCore.Run(
				_connection, _dir + _integratorExeFileName, command, null, nmNetworkTools.nmMMExecMode.mmemRun, show_gui, inFiles, outFiles, nmSharedConst.nmFileEncoding.ANSI, ignoreSchedule);
			if (_statusError == true) return (false);
			if (err.ErrCode != (int)nmSharedConst.nmNetworkLibErrCodes.NETW_OK)
			{
				nmWinControls.nmMessageBox.ShowError(
					nmShared.nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmSharedConst.nmNetworkLibErrCodes)err.ErrCode, err.ErrStr, null)
					);
				return (false);
			}
			return (true);
		}

        /// <summary>
        /// Выбор плагина. 
        /// Общие свойства обоих режимов - проверка статуса, стоп-счет, старт-счет, отключение, выбор плагина . 
        /// Однофайловый обмен: в однофайловом режиме выбирает плагин, подаёт на вход файл, меняет переменные и переключает плагин с автоматического на интерактивный режим.  
        /// Многофайловый обмен: в многофайловом режиме выбирает плагин, означивает входные переменные в файле in.dat и обменивается с моделью так, чтобы получить выходные переменные в файле out.dat.   
        /// Возвращаемые значения: false - ошибка.
        /// </summary>
        /// <param name="mi">параметры соединения и профиля модели</param>
        /// <param name="projectPath">путь к проекту</param>
        /// <param name="command">команда запуска модели</param>
        /// <param name="integratorExeFileName">имя exe-файла модели</param>
        /// <param name="inFiles">входной файл</param>
        /// <param name="outFiles">выходной файл</param>
        /// <param name="settings">настройки соединения</param>
        /// <param name="encoding">кодировка</param>
        /// <param name="ignoreShedule">игнорирует расписание</param>

        /// <returns>true, если выполнение команды выполнено успешно, иначе - false.</returns>
        public bool GetInOutFile(
			nmProjInfo.nmModelInfo mi, string projectPath,
			string command,
			string integratorExeFileName,
			Dictionary<string, string> inFiles,
			Dictionary<string, string> outFiles,
			string settings, nmSharedConst.nmFileEncoding encoding, bool ignoreShedule)
		{
			// Passes encoding and ignoreShedule explicitly, so the string overload's defaults do
			// not apply here.
			return this.GetInOutFile(mi.LocalPath, mi.connectionSettingsUID, mi.ShowGUI, projectPath, command, integratorExeFileName, inFiles, outFiles, settings, encoding, ignoreShedule);
		}

		/// <summary>
		/// Выбор плагина. 
		/// Общие свойства обоих режимов - проверка статуса, стоп-счет, старт-счет, отключение, выбор плагина . 
		/// Однофайловый обмен: в однофайловом режиме выбирает плагин, подаёт на вход файл, меняет переменные и переключает плагин с автоматического на интерактивный режим.  
		/// Многофайловый обмен: в многофайловом режиме выбирает плагин, означивает входные переменные в файле in.dat и обменивается с моделью так, чтобы получить выходные переменные в файле out.dat.   
		/// Возвращаемые значения: false - ошибка.
		/// </summary>
		/// <param name="local_path">имя файла с проектом на клиенте</param>
		/// <param name="connectionSettingsUID">соединение</param>
		/// <param name="show_gui">показать интерфейс пользователя объекта</param>
		/// <param name="projectPath">имя проекта</param>
		/// <param name="command">команда запуска модели</param>
		/// <param name="integratorExeFileName">имя exe-файла модели</param>
		/// <param name="inFiles">входной файл</param>
		/// <param name="outFiles">выходной файл</param>
        /// <param name="settings">настройки соединения</param>
        /// <param name="encoding">кодировка</param>
        /// <param name="ignoreShedule">игнорирует расписание</param>
        /// <returns>true, если выполнение команды выполнено успешно, иначе - false.</returns>
        public bool GetInOutFile(
			string local_path,
			string connectionSettingsUID,
			bool show_gui,
			string projectPath, 
			string command,
			string integratorExeFileName,
			Dictionary<string, string> inFiles, 
			Dictionary<string, string> outFiles,
			string settings, nmSharedConst.nmFileEncoding encoding = nmSharedConst.nmFileEncoding.ANSI, bool ignoreShedule = false)
		{
			// Cleared before Run for the same reason as in InstallIntegrationModule.
			_statusError = false;

			_connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(connectionSettingsUID);
			_projectPath = projectPath;
			_dir = System.IO.Path.GetDirectoryName(local_path) + @"\";
			_integratorExeFileName = integratorExeFileName;
			// The caller's dictionaries are kept by reference, not copied. For the status check to
			// fire, the caller's output keys must use the same _dir prefix computed above.
			_inFiles = inFiles;
			_outFiles = outFiles;

			nmNetworkTools.nmNetErrorInfo err = 
				_singleCore.Run(
				_connection, local_path, command, null, nmNetworkTools.nmMMExecMode.mmemRunAndWait, show_gui, _inFiles, _outFiles, encoding, settings, ignoreShedule);
			if (_statusError == true) return (false);
			if (err.ErrCode != (int)nmSharedConst.nmNetworkLibErrCodes.NETW_OK)
			{
				string s = err.ErrStr;
				// A structured error message is unpacked first. If it carries log messages, only
				// those are shown and the code-based lookup is skipped.
				if (nmShared.nmXMLErrorMessage.IsXMLErrorMessage(s))
				{
					nmShared.nmXMLErrorMessage em = 
						nmShared.nmXMLErrorMessage.CreateFromString(s);
					if (em.LogMessages.Count > 0)
					{
						s = em.ToStringOnlyMessages();
						nmWinControls.nmMessageBox.ShowError(s);
						return (false);
					}
					// Without log messages, the common message replaces the raw XML text before
					// the code-based lookup.
					s = em.CommonErrorMessage;
				}
				nmWinControls.nmMessageBox.ShowError(
					nmShared.nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmSharedConst.nmNetworkLibErrCodes)err.ErrCode, s, null)
					);
				return (false);
			}
			return (true);
		}

        /// <summary>
        /// Выбор плагина. 
        /// Общие свойства обоих режимов - проверка статуса, стоп-счет, старт-счет, отключение, выбор плагина . 
        /// Однофайловый обмен: в однофайловом режиме выбирает плагин, подаёт на вход файл, меняет переменные и переключает плагин с автоматического на интерактивный режим.  
        /// Многофайловый обмен: в многофайловом режиме выбирает плагин, означивает входные переменные в файле in.dat и обменивается с моделью так, чтобы получить выходные переменные в файле out.dat.   
        /// Возвращаемые значения: false - ошибка.
        /// </summary>
        /// <param name="mi">параметры соединения и профиля модели</param>
        /// <param name="projectPath">путь к проекту</param>
        /// <param name="command">команда запуска модели</param>
        /// <param name="integratorExeFileName">имя exe-файла модели</param>
        /// <param name="sInFileText">входной файл</param>
        /// <param name="sOutFileText">выходной файл</param>
        /// <param name="settings">настройки соединения</param>
        /// <returns>true, если выполнение команды выполнено успешно, иначе - false.</returns>
        public bool GetInOutFile(
			nmProjInfo.nmModelInfo mi,
			string projectPath,
			string command,
			string integratorExeFileName,
			ref string sInFileText,
			ref string sOutFileText,
			string settings)
		{
			return this.GetInOutFile(mi.LocalPath, mi.connectionSettingsUID, mi.ShowGUI, projectPath, command, integratorExeFileName, ref sInFileText, ref sOutFileText, settings);
		}

		/// <summary>
		/// Выбор плагина. 
		/// Общие свойства обоих режимов - проверка статуса, стоп-счет, старт-счет, отключение, выбор плагина . 
		/// Однофайловый обмен: в однофайловом режиме выбирает плагин, подаёт на вход файл, меняет переменные и переключает плагин с автоматического на интерактивный режим.  
		/// Многофайловый обмен: в многофайловом режиме выбирает плагин, означивает входные переменные в файле in.dat и обменивается с моделью так, чтобы получить выходные переменные в файле out.dat.   
		/// Возвращаемые значения: false - ошибка.
		/// </summary>
		/// <param name="local_path">имя файла с проектом на клиенте</param>
		/// <param name="connectionSettingsUID">соединение</param>
		/// <param name="show_gui">показать интерфейс пользователя объекта</param>
		/// <param name="projectPath">имя проекта</param>
		/// <param name="command">команда запуска модели</param>
		/// <param name="integratorExeFileName">имя exe-файла модели</param>
		/// <param name="sInFileText">входной файл</param>
		/// <param name="sOutFileText">выходной файл</param>
		/// <param name="settings">настройки соединения</param>
		/// <returns>true, если выполнение команды выполнено успешно, иначе - false.</returns>
		public bool GetInOutFile(
			string local_path,
			string connectionSettingsUID,
			bool show_gui,
			string projectPath, 
			string command,
			string integratorExeFileName,
			ref string sInFileText, ref string sOutFileText, string settings)
		{
			// inFiles stays empty; the input and output texts are obtained as output files
			// instead.
			Dictionary<string, string> inFiles = new Dictionary<string, string>();
			Dictionary<string, string> outFiles = new Dictionary<string, string>();
			// _dir is needed here to build the keys before the inner call. The inner call
			// recomputes the same value from the same local_path.
			_dir = System.IO.Path.GetDirectoryName(local_path) + @"\";
			outFiles.Add(_dir + FileNameCurrenName.Input, "");
			outFiles.Add(_dir + FileNameCurrenName.Output, "");
			outFiles.Add(_dir + FileNameCurrenName.Log, "");
			outFiles.Add(_dir + FileNameCurrenName.Status, "");
			// The inner call uses ANSI encoding and does not ignore the schedule. On failure,
			// sInFileText and sOutFileText are left unchanged.
			if(!GetInOutFile(local_path, connectionSettingsUID, show_gui, projectPath, command, integratorExeFileName, inFiles, outFiles, settings)) return(false);
			// Results are read back from the same dictionary that was passed to the call, using
			// the same keys.
			sInFileText = outFiles[_dir + FileNameCurrenName.Input];
			sOutFileText = outFiles[_dir + FileNameCurrenName.Output];

			return (true);
		}

        ///<summary>
        ///Событие, возникающее перед выполнением команды над моделью.
        ///</summary>
        public event nmProjInfo.iosoCalcModelTransactionStarted Started;
		/// <summary>
		/// вызывает событие Started 
		/// </summary>
		/// <param name="client">объект ведущий обмен с моделью</param>
		/// <returns>признак отменны команды обмена</returns>
		private bool RaiseStarted(nmNetworkTools.nmNtwrkClient client)
		{
			// With no subscriber the run goes ahead. With several subscribers, only the last
			// handler's return value counts.
			if (Started != null) return (Started(this, client));
			return (true);
		}
		///<summary>
		///Событие, возникающее при проверке статуса модели.
		///</summary>
		public event CheckStatusErrorEventHandler CheckStatusError;
        /// <summary>
        /// Возникает при проверке статуса модели.
        /// </summary>
        /// <param name="statusFileText">текущий статус модели</param>
        /// <param name="logFileText">лог</param>
        private bool RaiseCheckStatusError(string statusFileText, string logFileText)
		{
			// With no subscriber every status is accepted.
			if (CheckStatusError == null) return (true);
			// Removes all whitespace, not just leading and trailing whitespace. Example: " 0\r\n"
			// becomes "0".
			string s = statusFileText.Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace(" ", "");
			// With several subscribers, only the last handler's return value decides.
			return(CheckStatusError(this, s, logFileText));
		}

		///<summary>
		///Имена файлов по умолчанию
		///</summary>
		public class FileNameCurrenName
		{
			/// <summary>
			/// Mutable static fields, so they are shared by all instances and by any concurrent
			/// runs.
			/// </summary>
			public static string Status = "status.dat";
			public static string Log = "log.dat";
			public static string Input = "in.dat";
			public static string Output = "out.dat";
			public static string Template = "in_out.dat";
		}
	}
}
