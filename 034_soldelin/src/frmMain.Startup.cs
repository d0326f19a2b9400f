/*
 * Sets up the application at startup and turns the command line into settings. Main logs the raw
 * arguments, picks the interface language, falls back to English, loads the CAPI libraries, hooks
 * AppDomain events, checks for a running instance through a named mutex, and then runs an
 * IosoApplicationContext. ParseCommandLine turns the arguments into a FrmMainCommandLineArgs, and
 * ExecuteCommandLine later applies it to the form, the license-mode checks, external management
 * and SharedData. AddToLog keeps entries in a cache until InitLog sets _logIsInited and writes the
 * cache to _log, so startup messages logged before the log exists are kept. The last two methods
 * enable each menu parent from the state of its child items.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using norteNo;
using iosoLog;
using ZalraVio;
using nmGrid;
using nmGridProtocol;
using nmGridProtocol.Properties;
using nmMain;
using nmMUISupport = nmMUI.nmMUISupport;
using nmNetworkTools;
using nmProjInfo;
using nmRegMUIConst;
using nmShared;
using nmSharedConst;
using nmWinControls;
using Hwnd = System.IntPtr;

namespace soldelin
{
  public partial class frmMain : nmForm
  {
    /// <summary>
    /// Возвращает Text всего окна.
    /// </summary>
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        base.Text = value;
      }
    }

    /// <summary>
    /// Ensures that only one object of <see cref="frmMain"/> is created.
    /// </summary>
    /// <returns><b>True</b> if an instance already exists.</returns>
    private static bool InstanceExists()
    {
      // Потокобезопасность не требуется, т.к. вызывается из одного потока.
      bool fNew;
      // The mutex is created without taking ownership, and fNew is false when another process
      // already holds this name. Keeping it in the static field keeps the handle, and so the name,
      // alive for as long as the field refers to it.
      mutex = new Mutex(false, _sIosoPMGuid, out fNew);
      return (!fNew);
    }

    /// <summary>
    /// Builds the start screen image path as the startup path, the MUI directory name, the language
    /// folder and a file name. The file is picked by license owner type when a license file exists,
    /// and any failure falls back to the default prefix name.
    /// </summary>
    private static string GetStartScreenPath(norteNo.nmRegInfo regInfo, string sLornetroModeString)
    {
      // The language comes from the current user's registry key, and cs_DefLangRegKeyVal is used
      // both when the key is missing and when the value is missing.
      Microsoft.Win32.RegistryKey rmCurrentRMKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(nmMUIConst.csRegKeyAppName);
      string sCurrentLanguage = "";
      if (rmCurrentRMKey != null)
      {
        sCurrentLanguage = (string)rmCurrentRMKey.GetValue(nmMUIConst.cs_sCurrentLanguage, nmMUIConst.cs_DefLangRegKeyVal);
      }
      else
      {
        sCurrentLanguage = nmMUIConst.cs_DefLangRegKeyVal;
      }

      string sStartScreenFilePrefix = nmMUIConst.cs_nmStartScreenFilePrefix;

      string sStartScreenFileExt = ".png";

      // A license is only loaded when its file is already at the default place, so the owner-type
      // branches never run without one.
      if (File.Exists(nmActivationHelper.GetLicenseFileNameFromDefaultPlace()))
      {
        try
        {
          norteNo.nmActivationHelper.LoadActivationCodeFromDefaultPlace();
          int OwnerType = norteNo.nmActivationHelper.GetLicOwnerType();
          // Owner type 0 means no special screen and falls through to the default path. Type 1 and
          // type 3 each have their own file, and every other value gets the second png.
          if (0 != OwnerType)
          {
            if (3 != OwnerType)
            {
              string sStartScreenFileName = 1 == OwnerType ? "StartScreen_KOMPAS3D.png" : "StartScreen_GPSS.png";
              return Application.StartupPath + nmMUIConst.cs_MUIDirName + "\\" + sCurrentLanguage + "\\" + sStartScreenFileName;
            }
            else if (3 == OwnerType)
            {
              // The mode string is placed inside the name, so an empty mode string gives
              // "StartScreen_Academic.jpg".
              string sStartScreenFileName = String.Format("StartScreen{0}_Academic.jpg", sLornetroModeString);
              return Application.StartupPath + nmMUIConst.cs_MUIDirName + "\\" + sCurrentLanguage + "\\" + sStartScreenFileName;
            }
          }
        }
        catch
        {
        }
      }

      return Application.StartupPath + nmMUIConst.cs_MUIDirName + "\\" + sCurrentLanguage + "\\" + sStartScreenFilePrefix + sStartScreenFileExt;
    }

    /// <summary>
    /// Добавляет запись в лог. До инициализации лога записи накапливаются в кэше.
    /// </summary>
    public static void AddToLog(string s, Exception exc = null, bool assert = false)
    {
      // The lock makes sure that checking _logIsInited and writing the entry happen together with
      // InitLog's flush. Without it, an entry could be cached after the cache has already been
      // written out, and it would be lost.
      lock (_log_lock_object)
      {
        if (_logIsInited)
        {
          if (exc != null)
            _log.Add(s, exc, assert);
          else
            _log.Add(s, assert);
          return;
        }

        // Before initialization the entry only goes to the text cache. The assert flag is not kept
        // there, and an exception is kept only as its message and stack text.
        _logCache.AppendLine(s);
        if (exc != null)
        {
          _logCache.AppendLine("Exception message: " + exc.Message);
          _logCache.AppendLine("Exception stack: " + exc.StackTrace);
        }
      }
    }

    /// <summary>
    /// Инициализация лога по параметрам командной строки.
    /// </summary>
    public void InitLog()
    {
      lock (_log_lock_object)
      {
        // The flag is set first, inside the same lock, so any AddToLog call made after this point
        // goes straight to _log and not to the cache.
        _logIsInited = true;

        bool LogIsLocked;
        // Locking is an exact equality test, while Clear below is a bit test. For example, "/NL
        // /LC" gives Locked|Clear, so the log is cleared but not locked.
        RegInfo.LogIsLocked = LogIsLocked = nmMainCtl1.LogIsLocked = _log.Locked = _commandLineArgs.LogType == FrmMainCommandLineArgs.LogTypes.Locked;

        if (0 != (_commandLineArgs.LogType & FrmMainCommandLineArgs.LogTypes.Clear))
        {
          _log.Clear();

          RegInfo.ClearLog();

          nmMainCtl1.ClearLog();
        }

        // Writes everything cached since Main started as a single log entry, after any clearing,
        // so the startup entries survive the /LC key.
        _log.Add(_logCache.ToString());
      }
    }

    // Проверяем указание языка перед основными действиями.
    private static string GetLangModeFromExecuteCommandLine(string[] args, out bool found)
    {
      // Each argument resets found, so a later argument cannot cancel a match that was already
      // returned.
      found = false;

      foreach (string val in args)
      {
        try
        {
          String sVal = val.ToUpper(CultureInfo.GetCultureInfo("en-US"));

          // Any argument that contains "/LNG:" or "-LNG:" counts as a match, and the value is the
          // text after its last colon. For example, "/lng:russian" gives "RUSSIAN".
          found = -1 != sVal.LastIndexOf("/LNG:") || -1 != sVal.LastIndexOf("-LNG:");
          if (found)
          {
            return sVal.Substring(sVal.LastIndexOf(':') + 1);
          }
        }
        catch (Exception ex)
        {
          AddToLog("Command line error!", ex);
          // On error the empty string is returned, and Main treats it as an invalid language and
          // switches to English.
          return "";
        }
      }

      // This value is only a placeholder, because found is false here and Main then reads the
      // language from the registry.
      return "english";
    }

    private static string GetLangModeFromExecuteCommandLine(string[] args)
    {
      bool found;
      return GetLangModeFromExecuteCommandLine(args, out found);
    }

    /// <summary>
    /// Главная функция программы.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
      nmWin32.SetApplicationAutoscaling();

      // Собираем в строковую переменную все параметры для последующего
      // сохранения в лог-файле при условии ключа "L".
      String sCommandLine = null;
      // sCommandLine starts as null, and concatenating null adds nothing. For example, args
      // {"/L","p.opmx"} give "\t/L\r\n\tp.opmx\r\n", and no args give an empty list.
      foreach (String arg in args)
        sCommandLine = sCommandLine + "\t" + arg + "\r\n";
      // The log is not yet initialized, so this and the other early entries go to the cache and
      // are written out by InitLog.
      AddToLog("Application started with these arguments:\r\n" + sCommandLine + "\r\n");

      bool languageFoundInCommandLine;
      nmLangHelper.LangName = GetLangModeFromExecuteCommandLine(args, out languageFoundInCommandLine);

      if (!languageFoundInCommandLine)
        nmLangHelper.LangName = nmLangHelper.GetCurrentLangFromRegistry();

      AddToLog("LangName = " + nmLangHelper.LangName);
      // An empty name, or a name whose MUI module is missing, triggers one retry with ENGLISH. If
      // English is missing too, a message is shown and the program exits before anything else is
      // loaded.
      if ((nmLangHelper.LangName.Length <= 0) || !CheckMUIModulePresent())
      {
        AddToLog("ERROR: " + nmRegMUISupport.cs_LangLoaderErrorMsg + "\nGet default language MUI (english).");
        nmLangHelper.LangName = "ENGLISH";
        if (!CheckMUIModulePresent())
        {
          AddToLog("ERROR: " + nmRegMUISupport.cs_LangLoaderErrorMsg);
          nmWinControls.nmMessageBox.Show(Form.ActiveForm,
              nmRegMUISupport.cs_LangLoaderErrorMsg,
              nmRegMUISupport.cs_LangLoaderErrorCaption,
              MessageBoxButtons.OK,
              MessageBoxIcon.Hand);
          return;
        }
      }

      // Загрузим CAPI-библиотеки в момент запуска основного потока программы.
      try
      {
        // A failure here is logged as an assert and shown to the user, but startup continues
        // without the libraries.
        iosoCAPIModelLibrary.LoadLibrary(Guid.Empty);
      }
      catch (Exception exc)
      {
        AddToLog("lornetroCAPIModelLibrary.LoadLibrary", exc, true);
        nmWinControls.nmMessageBox.Show(Form.ActiveForm,
          "Loading CAPI-libraries error." +
          "\r\nMessage: " + exc.Message,
          "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }

      // The handlers are attached before the instance check and before the context and form are
      // created, so assembly loading and crashes during form setup are already covered.
      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
      AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);
      AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

      // The result is only stored here, and this method does not use it to refuse to start.
      _InstanceExists = InstanceExists();

      IosoApplicationContext appContext = new IosoApplicationContext(args);

      // Если при внешнем управлении приложение уже завершает работу,
      // закрываем форму и выходим.
      if (lornetroExternalManagement.Started && lornetroExternalManagement.IsApplicationExiting)
      {
        appContext.frm.Close();
        AddToLog("Main: exit application (lornetroExternalManagement2.Started && lornetroExternalManagement2.isApplicationExiting)");
        return;
      }

      // The loop is skipped when the form was already disposed during setup, for example after the
      // Close() calls in the license checks of ExecuteCommandLine.
      if (!appContext.frm.IsDisposed)
        Application.Run(appContext);
    }

    /// <summary>
    /// Runs only for exceptions that no code handled. Real Exception objects go to the Windows
    /// event log and, when external management is running, to the managing side. Any other object
    /// is shown in a message box.
    /// </summary>
    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      // Событие возникает в тех случаях, когда исключение не было обработано.
      if (e.ExceptionObject is Exception)
      {
        Exception exc = (Exception)e.ExceptionObject;
        EventLog.WriteEntry("LORNETRO", "Message: " + exc.Message + " stack: " + exc.StackTrace, EventLogEntryType.Error);

        if (lornetroExternalManagement.Started)
          lornetroExternalManagement.ReportCurrentAppend(lornetroExternalManagement.MessageCodes.mcUnhandledException, "Unhandled exception. Message: " + exc.Message + "\r\nStack: " + exc.StackTrace);
      }
      else
      {
        nmWinControls.nmMessageBox.Show("unk error: " + e.ExceptionObject.GetType().ToString() + e.ExceptionObject.ToString());
      }
    }



    /// <summary>
    /// Turns a project mode into its constant mode string. Any value other than Nm or Pm maps to
    /// the undefined constant.
    /// </summary>
    private static string lornetroProjModeToString(nmProjectMode projMode)
    {
      if (nmProjectMode.Nm == projMode)
        return nmMUIConst.cs_sCurrentLornetroModeNM;
      else
        if (nmProjectMode.Pm == projMode)
          return nmMUIConst.cs_sCurrentLornetroModePM;
      else
        return nmMUIConst.cs_sCurrentLornetroModeUndefined;
    }

    /// <summary>
    /// Only exact keys match, in any letter case. The first -NM/-PM key wins, and the result is an
    /// empty string when neither appears.
    /// </summary>
    private static string GetLornetroModeFromExecuteCommandLine(string[] args)
    {
      foreach (string val in args)
      {
        string sVal = val.ToUpper();
        switch (sVal)
        {
          case "-NM":
          case "/NM":
            return lornetroProjModeToString(nmProjectMode.Nm);
          case "-PM":
          case "/PM":
            return lornetroProjModeToString(nmProjectMode.Pm);
        }
      }

      return "";
    }

    // Обработка параметров командной строки
    private FrmMainCommandLineArgs ParseCommandLine(string[] args)
    {
      AddToLog("ParseCommandLine");

      // ProjectPath starts as null, so both the positional path and /PRJ: can tell whether a path
      // was already given.
      FrmMainCommandLineArgs result = new FrmMainCommandLineArgs();
      result.ProjectPath = null;

      for (int i = 0; i < args.Length; i++)
      {
        String sVal = args[i];
        // A key is matched first against the exact keys in the switch, and every handled case ends
        // with continue. Keys that match none fall through to the prefix checks below, and if
        // those fail too a warning is shown.
        if (sVal.StartsWith("-") || sVal.StartsWith("/"))
        {
          switch (sVal.ToUpper(CultureInfo.GetCultureInfo("en-US")))
          {
            case "-ACT_KOMPAS3D":
            case "/ACT_KOMPAS3D":
              // This key deletes the existing license file before activating, and _onlyAct then
              // stops a project from being opened.
              nmActivationHelper.SkipDefaultLoading = true; // Требуется активация локальной копии при отсутствии файла
              String sLicFileName = norteNo.nmActivationHelper.GetLicenseFileNameFromDefaultPlace();
              if (File.Exists(sLicFileName))
              {
                File.Delete(sLicFileName);
              }
              frmAboutInProgDlg.Activate();
              _onlyAct = true; // Активация без открытия проекта
              continue;
            case "-READONLY":
            case "/READONLY":
              result.ReadOnly = true;
              continue;

            case "-LC":
            case "/LC":
              result.LogType |= FrmMainCommandLineArgs.LogTypes.Clear;
              continue;
            case "-L":
            case "/L":
            case "-D":
            case "/D":
              result.LogType |= FrmMainCommandLineArgs.LogTypes.Active;
              continue;
            case "-NL":
            case "/NL":
            case "-ND":
            case "/ND":
              // This key assigns Locked instead of OR-ing it in, so it drops any earlier /L or
              // /LC. A later /L or /LC OR-ed into it means the log is no longer locked.
              result.LogType = FrmMainCommandLineArgs.LogTypes.Locked;
              continue;

            case "-NM":
            case "/NM":
              result.ProjectMode = nmProjectMode.Nm;
              continue;
            case "-PM":
            case "/PM":
              result.ProjectMode = nmProjectMode.Pm;
              continue;

            case "-APR":
            case "/APR":
              lornetroSettings.ApproximationIsAvailable = true;
              continue;

            case "-SOPM":
            case "/SOPM":
              lornetroSettings.ShowOptimizerParetoMode = true;
              continue;

            case "-LOTSMAN:PLM":
            case "/LOTSMAN:PLM":
              // The first PLM format given wins. Repeating the same key is allowed, and a
              // different second key is logged and ignored.
              if (result.PlmType != PlmTypes.NotUsed &&
                  result.PlmType != PlmTypes.Lotsman)
              {
                AddToLog("ERROR! Недопустимо указывать одновременно несколько форматов PLM. Будет использован первый из указанных.", null, true);
                continue;
              }

              result.PlmType = PlmTypes.Lotsman;
              continue;

            case "-PLM":
            case "/PLM":
              if (result.PlmType != PlmTypes.NotUsed &&
                  result.PlmType != PlmTypes.StandardJson)
              {
                AddToLog("ERROR! Недопустимо указывать одновременно несколько форматов PLM. Будет использован первый из указанных.", null, true);
                continue;
              }

              result.PlmType = PlmTypes.StandardJson;
              continue;

            case "-BR":
            case "/BR":
              result.BatchRun = true;
              continue;

            case "-GD":
            case "/GD":
              result.GenDesc = true;
              continue;
          }

          // Параметр -LNG убираем из списка анализа, так как он анализируется на ранней стадии.
          String sValUpper = sVal.ToUpper(CultureInfo.GetCultureInfo("en-US"));

          if (-1 != sValUpper.LastIndexOf("/LNG:") || -1 != sValUpper.LastIndexOf("-LNG:"))
          {
            AddToLog(sValUpper);
            continue;
          }

          // Only the slash form is recognized, and the value starts after the first colon. For
          // example, "/PRJ:C:\p.opmx" gives "C:\p.opmx". The value replaces any earlier path
          // without a warning.
          if (-1 != sValUpper.LastIndexOf("/PRJ:"))
          {
            result.ProjectPath = sVal.Substring(sVal.IndexOf(':') + 1).Trim();
            continue;
          }

          if (-1 != sValUpper.LastIndexOf("/FVSF:"))
          {
            // This value and the export value below keep their spaces, unlike the /PRJ: path,
            // which is trimmed.
            result.FVStartFilePath = sVal.Substring(sVal.IndexOf(':') + 1);
            continue;
          }

          if (-1 != sValUpper.LastIndexOf("/EXPORT:"))
          {
            result.ExportPath = sVal.Substring(sVal.IndexOf(':') + 1);
            continue;
          }

          if (-1 != sValUpper.LastIndexOf("/ACT_NET:"))
          {
            // Активация по сети: параметр задаётся в виде "хост|порт".
            String sActivationParam = sVal.Substring(sVal.IndexOf(':') + 1);
            // The host is the text before the first '|' and the port is the text after it. For
            // example, "/ACT_NET:srv|5000" gives host "srv" and port "5000". Both are saved to the
            // license settings before network activation starts.
            String sIPAddr = sActivationParam.Substring(0, sActivationParam.IndexOf('|'));
            String sPort = sActivationParam.Substring(sActivationParam.IndexOf('|') + 1);

            nmActivationHelper.SetValue("LORNETRO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_IP", sIPAddr);
            nmActivationHelper.SetValue("LORNETRO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_PORT", sPort);

            // The port text is passed through int.Parse.
            frmAboutInProgDlg.ActivateFromNet(sIPAddr, int.Parse(sPort));

            _onlyAct = true; // Активация без открытия проекта
            continue;
          }

          String sMsg = "Command line. Unknown key: " + sVal;
          AddToLog("WARNING! " + sMsg);
          nmWinControls.nmMessageBox.ShowWarning(this, sMsg);
        }
        else
          if (sVal != null && sVal.Length > 0)
        {
          // A second positional argument never replaces the first path. It only produces a
          // warning.
          if (!String.IsNullOrEmpty(result.ProjectPath))
          {
            String sMsg = "Command line. Project path already defined:\r\n" + result.ProjectPath + "\r\nRedefinition ignored:\r\n" + sVal;
            AddToLog("WARNING! " + sMsg);
            nmWinControls.nmMessageBox.ShowWarning(this, sMsg);
          }
          else
          {
            // Quotes are removed and spaces are trimmed, so a quoted path with spaces is stored as
            // a plain path.
            string sNwePathWithQuotes = sVal.Replace("\"", "").Trim();

            result.ProjectPath = sNwePathWithQuotes;
          }
        }
      }

      // PLM file paths are derived only when both a PLM type and a project path are set. Otherwise
      // they stay unset, and ExecuteCommandLine later rejects the PLM run.
      if (result.PlmType != PlmTypes.NotUsed && !String.IsNullOrEmpty(result.ProjectPath))
      {
        if (PlmTypes.StandardJson == result.PlmType)
        {
          string sDir = Path.GetDirectoryName(result.ProjectPath);
          // For example, the project "D:\w\p.opmx" gives "D:\w\lornetroPlm.json" and
          // "D:\w\lornetroPlmRet.json".
          result.PlmPath = Path.Combine(sDir, "lornetroPlm.json");
          result.PlmRetPath = Path.Combine(sDir, "lornetroPlmRet.json");
        }
        else
        {
          // Задаём по соглашению для формата LOTSMAN.
          string sDir = Path.Combine(Path.GetDirectoryName(result.ProjectPath), Path.GetFileNameWithoutExtension(result.ProjectPath));
          // For example, "D:\w\p.opmx" gives "D:\w\p.lout" for the task and "D:\w\p.loin" for the
          // reply, both next to the project.
          result.PlmPath = sDir + ".lout";
          result.PlmRetPath = sDir + ".loin";
        }
      }

      AddToLog("STORED:\r\n" + result.ToString());

      return result;
    }

    /// <summary>
    /// Выполняется в конце процедуры формирования формы.
    /// </summary>
    private void ExecuteCommandLine()
    {
      AddToLog("ExecuteCommandLine begin");

      {
        // An export path switches to hidden server-mode external management on the command-line
        // project. It exits on stop without saving and does not wait for commands. All this
        // happens only if external management is not already running.
        if (_commandLineArgs.ExportPath != null &&
            !lornetroExternalManagement.Started)
        {
          lornetroExternalManagement.Mode = lornetroExternalManagement.Modes.Server;
          lornetroExternalManagement.Started = true;

          Visible = lornetroExternalManagement.Visible = false;
          lornetroExternalManagement.ExitOnStop = true;
          lornetroExternalManagement.SaveOnStop = false;
          lornetroExternalManagement.WaitingMode = lornetroExternalManagement.WaitingModes.DoNotWaitForCommands;
          lornetroExternalManagement.Autorun = false;
          lornetroExternalManagement.Project = _commandLineArgs.ProjectPath;
        }
      }

      m_sCommandLineProjectPath = _commandLineArgs.ProjectPath;
      if (!String.IsNullOrEmpty(m_sCommandLineProjectPath))
        AddToLog("Path to project file: " + m_sCommandLineProjectPath);

      // Only an explicit Nm selects NM mode. Pm and an unset mode both go to the PM branch, and
      // each branch checks its own license permission.
      if (nmProjectMode.Nm == _commandLineArgs.ProjectMode)
      {
        // Если кто-то напишет exe-шник, то можно будет запустить LORNETRO напрямую.
        // Поэтому лучше продублировать проверку.
        if (!RegInfo.IsNMModeAllowed())
        {
          nmWinControls.nmMessageBox.Show(this, "Работа программы в режиме LORNETRO PM не поддерживается по условиям лицензии, обратитесь к разработчикам программы.",
            "Ограничения лицензии", MessageBoxButtons.OK, MessageBoxIcon.Hand);

          AddToLog("!RegInfo.IsNMModeAllowed() - exit");
          Application.Exit();
          Close();
        }

        _commandLineArgs.ProjectMode = nmProjectMode.Nm;

        Tag = nmMUI.nmMUISupportForm.csProgramName;

        AddToLog("NM mode");
      }
      else
      {
        // Если кто-то напишет exe-шник, то можно будет запустить LORNETRO напрямую.
        // Поэтому лучше продублировать проверку.
        if (!RegInfo.IsPMModeAllowed())
        {
          nmWinControls.nmMessageBox.Show(this, "Работа программы в режиме LORNETRO PM не поддерживается по условиям лицензии, обратитесь к разработчикам программы.",
              "Ограничения лицензии", MessageBoxButtons.OK, MessageBoxIcon.Hand);

          AddToLog("!RegInfo.IsPMModeAllowed() - exit");
          Application.Exit();
          Close();
        }

        _commandLineArgs.ProjectMode = nmProjectMode.Pm;

        Tag = nmMUI.nmMUISupportForm.csProgramName;

        AddToLog("PM mode");
      }

      m_sCommandLineFVStartFilePath = _commandLineArgs.FVStartFilePath;
      if (!String.IsNullOrEmpty(m_sCommandLineFVStartFilePath))
        AddToLog("Path to FV start file: " + m_sCommandLineFVStartFilePath);

      SharedData.ReadOnlyApp = _commandLineArgs.ReadOnly;

      if (_commandLineArgs.PlmType != PlmTypes.NotUsed)
      {
        // The checks run in a chain, and each one runs only if the one before passed, so at most
        // one error is shown. The order is: the project file exists, it is opmx, and the PLM task
        // file exists.
        bool bPlmError = !File.Exists(_commandLineArgs.ProjectPath);

        if (bPlmError)
          nmWinControls.nmMessageBox.ShowError("Не найден указанный файл, который ожидается в качестве проекта LORNETRO для работы с PLM:\r\n" + _commandLineArgs.ProjectPath);

        if (!bPlmError)
          bPlmError = !nmProjInfoCls.IsProjFileOpmx(_commandLineArgs.ProjectPath);

        if (bPlmError)
          nmWinControls.nmMessageBox.ShowError("Только opmx-формат проекта LORNETRO поддерживается при работе с PLM.");

        // A missing PLM task file is accepted in read-only mode.
        if (!bPlmError)
          bPlmError = !File.Exists(_commandLineArgs.PlmPath) && !_commandLineArgs.ReadOnly;

        if (bPlmError)
          nmWinControls.nmMessageBox.ShowError("Не найден файл с заданием от PLM.");

        if (!bPlmError)
        {
          // Each PLM property is inserted or overwritten, so running this again does not fail on a
          // key that already exists.
          if (SharedData.Properties.ContainsKey(SharedData.Property_PlmType))
            SharedData.Properties[SharedData.Property_PlmType] = _commandLineArgs.PlmType;
          else
            SharedData.Properties.Add(SharedData.Property_PlmType, _commandLineArgs.PlmType);

          if (SharedData.Properties.ContainsKey(SharedData.Property_PlmPath))
            SharedData.Properties[SharedData.Property_PlmPath] = _commandLineArgs.PlmPath;
          else
            SharedData.Properties.Add(SharedData.Property_PlmPath, _commandLineArgs.PlmPath);

          if (SharedData.Properties.ContainsKey(SharedData.Property_PlmRetPath))
            SharedData.Properties[SharedData.Property_PlmRetPath] = _commandLineArgs.PlmRetPath;
          else
            SharedData.Properties.Add(SharedData.Property_PlmRetPath, _commandLineArgs.PlmRetPath);

          if (SharedData.IsPlm)
            SharedData.Properties.Add(SharedData.Property_PlmOpmxPath, _commandLineArgs.ProjectPath);
        }

        if (bPlmError)
        {
          // After a failed check, the project path and every PLM setting are cleared, so no
          // project is opened and later code sees no PLM run.
          _commandLineArgs.ProjectPath = m_sCommandLineProjectPath = null;
          _commandLineArgs.PlmType = PlmTypes.NotUsed;
          _commandLineArgs.PlmPath = null;
          _commandLineArgs.PlmRetPath = null;
        }
      }

      AddToLog("SharedData:\r\n" + nmShared.SharedData.ToString());

      AddToLog("ExecuteCommandLine end");
    }

    /// <summary>
    /// Each menu item follows the enabled state of its project verb in nmMainCtl1. The parent item
    /// is enabled when any add item or approximation is enabled, and the move and connection-editor
    /// items do not count toward it.
    /// </summary>
    private void ResetProjSettingsMenuItemsEnable()
    {
      mniProjSettingAddModel.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Add_Opm);
      mniProjSettingAddInputDataFile.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Add_ModelInput);
      mniProjSettingAddOutputDataFile.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Add_ModelOutput);
      mniProjSettingAddTransferDataFile.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Add_ModelTransit);
      mniProjSettingAddInputParameter.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Add_ModelParam);
      mniProjSettingTransferParameter.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Add_ModelInterParam);
      mniProjSettingAddResponses.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Add_ModelResponse);
      mniProjSettingAddText.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Add_Text);
      mniProjSettingAddReferensPoint.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Add_Reference);
      mniProjSettingMoveDown.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Project_MoveDown);
      mniProjSettingMoveUp.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_Project_MoveUp);
      mniConnectionEditor.Enabled = nmMainCtl1.ProjectVerbEnabled(nmProjSettingsAutoVerbs.ID_ConnectionEditor);
      // Approximation needs a loaded project whose file exists on disk, and the item is shown only
      // when the /APR key set ApproximationIsAvailable.
      mniProjApproximize.Enabled = (nmMainCtl1.ProjInfo != null && File.Exists(nmMainCtl1.ProjInfo.ProjFilePath));
      mniProjApproximize.Visible = lornetroSettings.ApproximationIsAvailable;

      mniProjSetting.Enabled =
        mniProjSettingAddModel.Enabled ||
        mniProjSettingAddInputDataFile.Enabled ||
        mniProjSettingAddOutputDataFile.Enabled ||
        mniProjSettingAddTransferDataFile.Enabled ||
        mniProjSettingAddInputParameter.Enabled ||
        mniProjSettingTransferParameter.Enabled ||
        mniProjSettingAddResponses.Enabled ||
        mniProjSettingAddText.Enabled ||
        mniProjSettingAddReferensPoint.Enabled ||
        mniProjApproximize.Enabled;
    }

    /// <summary>
    /// Each column-format item follows its spreadsheet verb in nmMainCtl1, and the parent Column
    /// menu is enabled if at least one of the eight items is enabled.
    /// </summary>
    private void ResetFormatColumnMenuItemsEnable()
    {
      mniFormatColumnFormat.Enabled = nmMainCtl1.MainVerbEnabled(nmMainVerbs.SpreadsheetTableCellFormat);
      mniFormatColumnAutoWidth.Enabled = nmMainCtl1.MainVerbEnabled(nmMainVerbs.SpreadsheetTableColumnAutoFit);
      mniFormatColumnWidthMore.Enabled = nmMainCtl1.MainVerbEnabled(nmMainVerbs.SpreadsheetTableColumnWidthMore);
      mniFormatColumnWidthLess.Enabled = nmMainCtl1.MainVerbEnabled(nmMainVerbs.SpreadsheetTableColumnWidthLess);
      mniFormatColumnMoveLeft.Enabled = nmMainCtl1.MainVerbEnabled(nmMainVerbs.SpreadsheetTableColumnMoveLeft);
      mniFormatColumnMoveRight.Enabled = nmMainCtl1.MainVerbEnabled(nmMainVerbs.SpreadsheetTableColumnMoveRight);
      mniFormatColumnHide.Enabled = nmMainCtl1.MainVerbEnabled(nmMainVerbs.SpreadsheetTableColumnHide);
      mniFormatColumnUnhide.Enabled = nmMainCtl1.MainVerbEnabled(nmMainVerbs.SpreadsheetTableColumnUnhide);
      mniFormatColumn.Enabled =
        mniFormatColumnFormat.Enabled ||
        mniFormatColumnAutoWidth.Enabled ||
        mniFormatColumnWidthMore.Enabled ||
        mniFormatColumnWidthLess.Enabled ||
        mniFormatColumnMoveLeft.Enabled ||
        mniFormatColumnMoveRight.Enabled ||
        mniFormatColumnHide.Enabled ||
        mniFormatColumnUnhide.Enabled;
    }
  }
}
