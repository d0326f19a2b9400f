/*
 * Runs the program in one mode chosen from command-line arguments and reports back through fixed
 * files in the startup folder. Start clears old output, log and status files, reads the arguments,
 * and decides from the startup window settings whether the GUI is shown. It then dispatches to
 * install, open, neutral-geometry, setup, a polling loop or a single rebuild. Requests arrive as
 * in.dat and answers leave as out.dat through cmpsEvaluator; the outcome is written as a message
 * to log.dat and a number to status.dat, and the first result written is kept. A stop.sgn file or
 * BreakWork ends the polling loop through a shared static flag.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;            // to run process
using static WelraLio.cmpsHelper; // to use NXErrorDesc
using IOSOintNX;

namespace WelraLio
{
  public class cmpsWorker
  {
    /// <summary>
    /// Exchange file paths are fixed relative to the executable's folder: log.dat receives the
    /// message and status.dat the numeric code of the last run.
    /// </summary>
    string _sInDatFilePath = Application.StartupPath + "\\in.dat";
    string _sOutDatFilePath = Application.StartupPath + "\\out.dat";
    string _sParamsTemplate = Application.StartupPath + "\\in_out.dat";
    string _sErrFilePath = Application.StartupPath + "\\log.dat";
    string _sStatusFilePath = Application.StartupPath + "\\status.dat";
    string _sStopSignalFilePath = Application.StartupPath + "\\stop.sgn";
    /// <summary>
    /// Set by /PRJ= relative to the startup folder; the full path below is taken as given from
    /// /NGPRJ=, /INSTL= or /OPEN=, and a later argument overwrites an earlier one.
    /// </summary>
    string _sNX_ProjectFileName = "";
    string _sNX_ProjectFullPathName = "";
    static string _sStartNXStageMutex = "8F60-66544D93296StartNX";
    /// <summary>
    /// Mode flags from the command line; Start checks them in a fixed priority rather than in
    /// argument order.
    /// </summary>
    bool _lornetroRunForUser;
    bool _lornetroRunForFirstCall;
    bool _bIsSetupMode;
    bool _bIsInstallMode;
    bool _bIsOpenMode;
    bool _bIsNGenMode;
    /// <summary>
    /// Set in Start from the startup window information and copied to cmpsHelper.ShowGUI before
    /// each operation.
    /// </summary>
    bool _bShowGui = false;

    /// <summary>
    /// Export settings from /IGES=, /STL=, /STP=, /C3D=, /VRML= and /IMG=; they are passed on by
    /// the setup and neutral-geometry modes.
    /// </summary>
    bool _bSaveIGES = false;
    bool _bSaveSTL = false;
    
    bool _bSaveSTEP = false;
    bool _bSaveScreenShoot = false;
    
    bool _bSaveVRML = false;
    bool _bSaveC3D = false;
    bool _bIgnoreWarning = false;

    string _VRMLFileName = "";
    string _IGESFileName = "";
    string _STLFileName = "";
    string _STEPFileName = "";
    string _C3DFileName = "";
    string _ScreenShootFileName = "";
    /// <summary>
    /// StopWork releases and closes this only when it has been set.
    /// </summary>
    static Mutex mutex;
    public cmpsWorker()
    {

    }


    /// <summary>
    /// Overwrites log.dat with the message, since append is false, using the system default
    /// encoding, and echoes it to the console.
    /// </summary>
    public void WriteErrMsg(string sErrMsg)
    {
      Console.WriteLine("Error message: " + sErrMsg);
      using (StreamWriter sw = new StreamWriter(_sErrFilePath, false, Encoding.Default))
      {
        sw.WriteLine(sErrMsg);
        sw.Close();
      }
    }

    // Есть входные данные?
    private int InitModel()
    {
      // Returns 1 and clears the previous log when the input file appears within the wait,
      // otherwise 0.
      if (nmThreadHlpr.WaitFile(_sInDatFilePath, 50L))
      {
        File.Delete(_sErrFilePath);
        return 1;
      }
      return 0;
    }

    /// <summary>
    /// Shared by every instance. BreakWork, CheckQuitFile and StopWork set it; the loop and Start
    /// check it.
    /// </summary>
    static bool _bStartClose = false;

    /// <summary>
    /// Contains a loop iterating through the input file, processing 
    /// and outputting the result to the output file.
    /// </summary>
    public void RunForFirstCallMode()
    {
      try
      {
        Console.WriteLine("Start loop...");

        while (_bStartClose==false)
        {
          // Checked on each pass, so a stop.sgn file ends the loop after the current request at
          // most.
          CheckQuitFile();

          if (true == nmThreadHlpr.WaitFile(_sInDatFilePath, 50L))
          {
            // The first nonzero error code ends the loop and returns early, so the OK message is
            // not written.
            cmpsHelper.Err = RebuildProject(_sInDatFilePath, _sOutDatFilePath);
            if (cmpsHelper.Err.iErrCode != 0)
            {
              ErrorExit(cmpsHelper.Err.sErrMsg, cmpsHelper.Err.iErrCode);
              return;
            }
          }
        }
        nmNXIntegratorUtils.Append2Log("End loop...");

        Console.WriteLine("End loop...");

      }
      catch ( Exception e )
      {
        // ErrorExit writes the log and status files first, so the WriteOkExitMsg call that follows
        // finds both present and leaves them unchanged.
        ErrorExit(e.Message, 30);
      }
      WriteOkExitMsg();
    }

    /// <summary>
    /// Available only for mutex mode: in.dat / out.dat.
    /// </summary>
    public void RunForEachCallMode()
    {
      try
      {
        // The previous log is removed so that only this call's outcome fills it.
        File.Delete(_sErrFilePath);

        if (_bStartClose)
        {
          return;
        }
        cmpsHelper.Err = RebuildProject(_sInDatFilePath, _sOutDatFilePath);

        if (cmpsHelper.Err.iErrCode != 0)
        {
          ErrorExit(cmpsHelper.Err.sErrMsg, cmpsHelper.Err.iErrCode);
          return;
        }

        WriteOkExitMsg();
      }
      catch (Exception e)
      {
        ErrorExit(e.Message, 30);
      }
    }

    /// <summary>
    /// Sets the GUI flag, then forwards the fixed in.dat and out.dat paths.
    /// </summary>
    private cmpsHelper.NXErrorDesc RebuildProject(string inputFile, string outputFile)
    {
        cmpsHelper.ShowGUI = _bShowGui;
        var res = cmpsEvaluator.RebuildProject(_sInDatFilePath, _sOutDatFilePath);

        return res;
    }

    /// <summary>
    /// Forwards the /PRJ= project name with the template path and the export settings.
    /// </summary>
    private cmpsHelper.NXErrorDesc EnumProject(string sFullPath2NXProject, string sFullPath2ProjectTemplate, AdditParams prms)
    {
        cmpsHelper.ShowGUI = _bShowGui;
        var res = cmpsEnumerator.EnumProject(_sNX_ProjectFileName, sFullPath2ProjectTemplate, prms);

        return res;
    }
    private NXErrorDesc GenNeutralGeometry(string sFullPath2NXProject, AdditParams prms)
    {
      cmpsHelper.ShowGUI = _bShowGui;
      var res = cmpsEnumerator.GenNeutralGeometry(sFullPath2NXProject, prms);

      return res;
    }

    /// <summary>
    /// Launches the desktop application with the project as its argument. The application path is
    /// cached in a temp file. When that cache is missing or names a file that no longer exists, the
    /// application is started through the helper, asked for its system path, released, and the
    /// resulting path is cached. A failed start calls ErrorExit only when Err holds a nonzero code.
    /// </summary>
    public void RunOpenProjectMode()
    {
      try
      {
        string kompassPath = "";

        string tempPath = Path.Combine(Path.GetTempPath(), @"kmps_lornetro.tmp");
        if (File.Exists(tempPath))
        {
            kompassPath = File.ReadAllText(tempPath);
        }

        if (string.IsNullOrEmpty(kompassPath) || !File.Exists(kompassPath))
        {
            if (!cmpsHelper.RunNXParametric(false))
            {
                if (cmpsHelper.Err.iErrCode != 0)
                {
                    ErrorExit(cmpsHelper.Err.sErrMsg, cmpsHelper.Err.iErrCode);
                }
                return;
            }

            object appPath = cmpsHelper.Kompas.ksSystemPath(5);
            kompassPath = Path.Combine(appPath.ToString(), "KOMPAS.exe");
            cmpsHelper.ReleaseNX();
            File.WriteAllText(tempPath, kompassPath);
        }
        Process p = new System.Diagnostics.Process();
        p.StartInfo.FileName = kompassPath;
        // Quoting keeps a project path with spaces as a single argument.
        p.StartInfo.Arguments = "\"" + _sNX_ProjectFullPathName + "\"";
        p.Start();
        WriteOkExitMsg();
      }
      catch ( Exception e )
      {
        ErrorExit(e.Message, 30);
      }
    }

    /// <summary>
    /// Enumerates the project's parameters into in_out.dat together with the exports given on the
    /// command line; on error ErrorExitBase also overwrites in_out.dat with "empty".
    /// </summary>
    public void RunSetupProjectMode()
    {
      try
      {
      var addParams = new AdditParams();
      addParams.bSaveIGES_mode = _bSaveIGES;
     
      addParams.bSaveSTL_mode = _bSaveSTL;
      addParams.bSaveSTEP_mode = _bSaveSTEP;
      addParams.bSaveC3D_mode = _bSaveC3D;
            addParams.bSaveScreenShoot = _bSaveScreenShoot;
      addParams.bSaveVRML_mode = _bSaveVRML;
      addParams.sVRMLFilePath = _VRMLFileName;
      addParams.sIGESFilePath = _IGESFileName;
      addParams.sSTLFilePath = _STLFileName;
      addParams.sSTEPFilePath = _STEPFileName;
      addParams.sC3DFilePath = _C3DFileName;
            addParams.sScreenShootFilePath = _ScreenShootFileName;
            cmpsHelper.Err = EnumProject(_sNX_ProjectFileName, _sParamsTemplate, addParams);

        if (cmpsHelper.Err.iErrCode != 0)
        {
          ErrorExit(cmpsHelper.Err.sErrMsg, cmpsHelper.Err.iErrCode);
          return;
        }
        WriteOkExitMsg();
      }
            catch ( Exception e ){
        ErrorExit(e.Message, 30);
      }
      }

    /// <summary>
    /// Produces export files for the project named by /NGPRJ=, using the command-line export
    /// settings.
    /// </summary>
    public void GenNeutralGeometryMode()
    {
      try
      {
        var addParams = new AdditParams();
        addParams.bSaveIGES_mode = _bSaveIGES;
     
        addParams.bSaveSTL_mode = _bSaveSTL;
        addParams.bSaveSTEP_mode = _bSaveSTEP;
        addParams.bSaveScreenShoot = _bSaveScreenShoot;
        addParams.bSaveVRML_mode = _bSaveVRML;
        addParams.bSaveC3D_mode = _bSaveC3D;
        addParams.sVRMLFilePath = _VRMLFileName;
        addParams.sIGESFilePath = _IGESFileName;
        addParams.sSTLFilePath = _STLFileName;
        addParams.sSTEPFilePath = _STEPFileName;
        addParams.sC3DFilePath = _C3DFileName;
        addParams.sScreenShootFilePath = _ScreenShootFileName;
        cmpsHelper.Err = GenNeutralGeometry(_sNX_ProjectFullPathName, addParams);

        if (cmpsHelper.Err.iErrCode != 0)
        {
          ErrorExit(cmpsHelper.Err.sErrMsg, cmpsHelper.Err.iErrCode);
          return;
        }

        WriteOkExitMsg();
      }
      catch ( Exception e ){
        ErrorExit(e.Message, 30);
      }
      }

    /// <summary>
    /// Scans every argument, including args[0]. ToUpper makes the comparison case-insensitive, and
    /// a keyed option matches when its key appears anywhere in the argument; the value is
    /// everything after the first '='. Example: "/prj=sub\model" turns on setup mode with the path
    /// StartupPath\sub\model.
    /// </summary>
    private void InitWorkModeFromCommandLineArgs()
    {
      var args = Environment.GetCommandLineArgs();
      foreach( var curArg in args)
      {
        var StrUPR = curArg.ToUpper();
        if (StrUPR == "/IOSORUNFORUSER")
        {
          _lornetroRunForUser = true;
          continue;
        } else if (StrUPR == "/IGW")
        {
            _bIgnoreWarning = true;
            continue;
        }

        if ((StrUPR == "-RFC") || (StrUPR == "/RFC"))
        {
          _lornetroRunForFirstCall = true;
          Console.WriteLine("RunFirstCall mode");
          continue;
        }

        if ((-1 != StrUPR.LastIndexOf("/PRJ=")) || (-1 != StrUPR.LastIndexOf("-PRJ=")))
        {
          _bIsSetupMode = true;
          _sNX_ProjectFileName = Application.StartupPath + "\\" + curArg.Substring(curArg.IndexOf('=')+1);
          continue;
        }

        if ((-1 != StrUPR.LastIndexOf("/NGPRJ=")) || (-1 != StrUPR.LastIndexOf("-NGPRJ=")))
        {
          _bIsNGenMode = true;
          _sNX_ProjectFullPathName = curArg.Substring(curArg.IndexOf('=') + 1);
          continue;
        }

        if ((-1 != StrUPR.LastIndexOf("/INSTL=")) || (-1 != StrUPR.LastIndexOf("-INSTL=")))
        {
          _bIsInstallMode = true;
          _sNX_ProjectFullPathName = curArg.Substring(curArg.IndexOf('=')+1);
          continue;
        }

        if ((-1 != StrUPR.LastIndexOf("/OPEN=")) || (-1 != StrUPR.LastIndexOf("-OPEN=")))
        {
          _bIsOpenMode = true;
          _sNX_ProjectFullPathName = curArg.Substring(curArg.IndexOf('=')+1);
          continue;
        }

        if ((-1 != StrUPR.LastIndexOf("/IGES=")) || (-1 != StrUPR.LastIndexOf("-IGES=")))
        {
            _bSaveIGES = true;
            _IGESFileName = curArg.Substring(curArg.IndexOf('=') + 1);
            continue;
        }


        if ((-1 != StrUPR.LastIndexOf("/VRML=")) || (-1 != StrUPR.LastIndexOf("-VRML=")))
        {
            _bSaveVRML = true;
            _VRMLFileName = curArg.Substring(curArg.IndexOf('=') + 1);
            continue;
        }

        if ((-1 != StrUPR.LastIndexOf("/STL=")) || (-1 != StrUPR.LastIndexOf("-STL=")))
        {
            _bSaveSTL = true;
            _STLFileName = curArg.Substring(curArg.IndexOf('=') + 1);
            continue;
        }

        if ((-1 != StrUPR.LastIndexOf("/STP=")) || (-1 != StrUPR.LastIndexOf("-STP=")))
        {
            _bSaveSTEP = true;
            _STEPFileName = curArg.Substring(curArg.IndexOf('=') + 1);
            continue;
        }


        if ((-1 != StrUPR.LastIndexOf("/C3D=")) || (-1 != StrUPR.LastIndexOf("-C3D=")))
        {
            _bSaveC3D = true;
            _C3DFileName = curArg.Substring(curArg.IndexOf('=') + 1);
            continue;
        }

        if ((-1 != StrUPR.LastIndexOf("/IMG=")) || (-1 != StrUPR.LastIndexOf("-IMG=")))
        {
            _bSaveScreenShoot = true;
            _ScreenShootFileName = curArg.Substring(curArg.IndexOf('=') + 1);
            continue;
        }
      }
    }

    public void Start()
    {
        if (_bStartClose)
        {
            return;
        }
        
        InitWorkModeFromCommandLineArgs();

        Console.WriteLine("Worker start...");

        // Old result files are removed so that a stale status or log is not read as this run's
        // outcome.
        File.Delete(_sOutDatFilePath);
        File.Delete(_sErrFilePath);
        File.Delete(_sStatusFilePath);

        // Show GUI mode
        winAPIsupport.STARTUPINFO Info = new winAPIsupport.STARTUPINFO();
        Info.cb = Marshal.SizeOf<winAPIsupport.STARTUPINFO>(Info);
        winAPIsupport.GetStartupInfo(out Info);

        // A wShowWindow value of zero is treated as a hidden window.
        _bShowGui = (Info.wShowWindow != 0);

        if (_bShowGui == false)
        {
            // Screenshots need the GUI, so without it the run ends with status 1 before any mode
            // starts.
            if (_bSaveScreenShoot == true)
            {
                ErrorExit(
                    "To generate a screenshot, the \"Show GUI\" mode is required. Is configured in the properties of the model.", 1);
                return;
            }
        }

        // Priority is install, then open, then neutral geometry, then setup, loop and single call,
        // whatever the argument order.
        if (_bIsInstallMode == true)
        {
            RunIstallMode();
        }
        else if (_bIsOpenMode == true)
        {
            RunOpenProjectMode();
        }
        else if (_bIsNGenMode)
        {
            GenNeutralGeometryMode();
        }
        else
        {
            try
            {
                if (_bIsSetupMode)
                {
                    RunSetupProjectMode();
                }
                else if (_lornetroRunForFirstCall)
                {
                    RunForFirstCallMode();
                }
                else
                {
                    RunForEachCallMode();
                }
            }
            finally
            {
                // Only the last three modes release the helper here; the finally block runs even
                // when they throw.
                nmNXIntegratorUtils.Append2Log("ReleaseNX from start");
                cmpsHelper.ReleaseNX();
            }
        }
    }
    /// <summary>
    /// Requires that the project folder and file both exist, otherwise it exits with status 1. It
    /// then copies the running executable next to the project, overwriting any existing copy; a
    /// copy failure gives status 30.
    /// </summary>
    private void RunIstallMode()
    {
      var sProjDir = Path.GetDirectoryName(_sNX_ProjectFullPathName);
      if (Directory.Exists(sProjDir) == false)
      {
        ErrorExit("Не найдена  папка " + sProjDir + ".", 1);
        return;
      }

      if (File.Exists(_sNX_ProjectFullPathName) == false)
      {
        ErrorExit("Не найден проект " + _sNX_ProjectFullPathName + ".", 1);
        return;
      }

      var sPathToLORNETRO = sProjDir + @"\" + Path.GetFileName(Application.ExecutablePath);
      try
      {
        File.Copy(Application.ExecutablePath, sPathToLORNETRO, true);
      }
      catch (Exception e)
      {
        ErrorExit(e.Message, 30);
        return;
      }
      WriteOkExitMsg();
    }

    private void WriteOkExitMsg()
    {
      // Если никого перед нами не обосрали, то обосрем :)
      if (File.Exists(_sErrFilePath)==false)
      {
        WriteErrMsg("empty");
      }
      if (File.Exists(_sStatusFilePath) == false)
      {
        WriteStatusCode(0);
      }
    }

    private void ErrorExitBase(string sErrMsg, int uiStatusCode)
    {
      // Runs a full collection with pending finalizers before any error file is written.
      GC.GetTotalMemory(true); // just release memory
      GC.Collect();
      GC.WaitForPendingFinalizers(); // just release memory
      GC.Collect(); // just release memory
      
      // Если контроль за мутексом ПРИСУТСТВУЕТ
      // выходной файл ДОЛЖЕН существовать на устройсте хранения
      // следовательно, проверим его наличие и, если его нет - создадим
      if (_lornetroRunForUser)
      {
        // With /IOSORUNFORUSER both exchange files are made to exist, holding "empty" when absent,
        // so a side waiting on either file finds one.
        if (!File.Exists(_sOutDatFilePath))
          File.WriteAllText(_sOutDatFilePath, "empty");
				if (!File.Exists(_sInDatFilePath))
					File.WriteAllText(_sInDatFilePath, "empty");
      }
      if ( _bIsSetupMode ) File.WriteAllText(_sParamsTemplate, "empty");

      // Log and status are written only if absent, so the first error reported in a run wins.
      if ( !File.Exists(_sErrFilePath)) WriteErrMsg(sErrMsg);
      if ( !File.Exists(_sStatusFilePath)) WriteStatusCode(uiStatusCode);
    }

    private void ErrorExit(string sErrMsg, int uiStatusCode)
    {
        // Every error exit in this class goes through ErrorExitBase.
        ErrorExitBase(sErrMsg, uiStatusCode);
    }

    /// <summary>
    /// Записать в файл код состояния работы последней итерации
    /// </summary>
    /// <param name="iStatusCode"></param>
    public void WriteStatusCode(int iStatusCode)
    {
      // Overwrites status.dat with the code as text in the system default encoding.
      using (StreamWriter sw = new StreamWriter(_sStatusFilePath, false, Encoding.Default))
      {
        sw.WriteLine(iStatusCode.ToString());
        sw.Close();
      }
    }

    /// <summary>
    /// Записать в файл  код состояния работы последней итерации
    /// </summary>
    /// <param name="uiStatusCode"></param>
    public void WriteStatusCode(uint uiStatusCode)
    {
      // The cast is unchecked by default, so values above int.MaxValue are written as negative
      // numbers.
      WriteStatusCode((int)uiStatusCode);
    }

    /// <summary>
    /// Static, so it stops the polling loop of any instance at its next check.
    /// </summary>
    public static void BreakWork()
    {
      nmNXIntegratorUtils.Append2Log("Break work...");
      _bStartClose = true;
    }

    /// <summary>
    /// Returns false after raising the stop flag when stop.sgn exists; the file itself is left in
    /// place.
    /// </summary>
    private bool CheckQuitFile ( )
    {
      if ( File.Exists( _sStopSignalFilePath ) )
      {
        nmNXIntegratorUtils.Append2Log("CheckQuitFile...");
        BreakWork();
        return false;
      }
      return true;
    }

    public void StopWork()
    {
      // Setting the flag first lets the polling loop end on its next pass.
      _bStartClose = true; // если мы не ждем файла, то этот проустит все. Если файл ждем, то отпустит мутекс. 
      if (cmpsHelper.IsInitialized())
      {
        nmNXIntegratorUtils.Append2Log("ReleaseNX from StopWork");
        cmpsHelper.ReleaseNX();
      }

      GC.GetTotalMemory(true); // just release memory
      GC.Collect();
      GC.WaitForPendingFinalizers(); // just release memory
      GC.Collect(); // just release memory

      if (mutex != null)
      {
        // ReleaseMutex requires the calling thread to own the mutex and throws otherwise.
        mutex.ReleaseMutex();
        mutex.Close();
      }
    }
  }
}
