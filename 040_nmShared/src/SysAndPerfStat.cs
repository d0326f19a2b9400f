/*
 * Measures elapsed time with the Windows high-resolution performance counter and reports it as
 * seconds, either into a text file or as a returned value. The full mode deletes any old file,
 * appends a header and records the start tick. Each WriteCurPerfValue caches lines giving the time
 * since the previous stage and since the start. StopPerfStat adds a last stage and a closing rule,
 * appends the cache to the file and clears the ticks. The light mode only keeps ticks and returns
 * seconds.
 */
using System;
using nmSharedConst;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;

namespace nmShared
  {
  /// <summary>
  /// Статистика
  /// </summary>
  public class SysAndPerfStat
    {
    private Process _curProc;

   
    /// <summary>
    /// Starts only light timing; no file name is set, so this instance is meant for
    /// StopLightPerfStat.
    /// </summary>
    public SysAndPerfStat()
      {
      StartLightPerfStat();
      }

      public SysAndPerfStat(string sStatFileName)
          : this(sStatFileName, true, true, true) { }

      public SysAndPerfStat(string sStatFileName, bool bFullMashineStamp)
          : this(sStatFileName, bFullMashineStamp, true, true) { }

      public SysAndPerfStat(string sStatFileName, bool bFullMashineStamp, bool bFullSysHeader)
          : this(sStatFileName, bFullMashineStamp, bFullSysHeader, true) { }

      /// <summary>
      /// Deleting any existing file first means the file holds only this instance's output, because
      /// every later write appends. With bStartPerfStat false, neither the header nor the start
      /// tick is set until StartPerfStat is called.
      /// </summary>
      public SysAndPerfStat(string sStatFileName, bool bFullMashineStamp, bool bFullSysHeader, bool bStartPerfStat)
      {
          _sStatFileName = sStatFileName;
          if (File.Exists(_sStatFileName))
          {
              File.Delete(_sStatFileName);
          }
        
          _bFullMashineStamp = bFullMashineStamp;
          _curProc = Process.GetCurrentProcess();
          if (bStartPerfStat)
          {
              StartPerfStat();
          }
      }

      [DllImport("Kernel32.dll")]
    private static extern bool QueryPerformanceCounter(ref long performanceCount);
    [DllImport("Kernel32.dll")]
    private static extern bool QueryPerformanceFrequency(ref long frequency);

    private string _sStatFileName;
    private bool _bFullMashineStamp;
    #region sections


    /// <summary>
    /// Lines collect here and reach the file only through FlushCachedLogStrings, which
    /// StartPerfStat and StopPerfStat call.
    /// </summary>
    private string _sLogCachedString = "";

    private void AddToLog(string sToLog)
      {
      _sLogCachedString += sToLog;
      }

    private void AddLineToLog(string sToLog)
      {
      _sLogCachedString += "## " + sToLog + "\r\n";
      }

    private void FlushCachedLogStrings()
      {
      // Append mode, so the header and the final results land after whatever earlier flushes
      // wrote.
      StreamWriter fs1 = new StreamWriter(_sStatFileName, true, Encoding.Default);
      fs1.Write(_sLogCachedString);
      _sLogCachedString = "";
      fs1.Close();
      }

    private void AddCurMashineStamp()
    {
    }

    private void AddSysHeader()
      {
      AddLineToLog("Начало тестирования в " + DateTimeExtension.NowUTC(new DateTime()).ToString());
      AddLineToLog("OS version: " + System.Environment.OSVersion.ToString());
      AddLineToLog("Net clr version: " + System.Environment.Version.ToString());
	    AddLineToLog("_____________________________________________________");
      }
    #endregion

    public void WriteCurPerfValue()
      {
      this.WriteCurPerfValue("");
      }

    /// <summary>
    /// Seconds are the tick difference divided by the counter frequency. For example, 25,000,000
    /// ticks at 10,000,000 per second prints "2.50". The stage marker then moves to now, so the
    /// next stage counts from this call.
    /// </summary>
    public void WriteCurPerfValue(string sComment)
      {
      long nCurStamp = 0;

      QueryPerformanceCounter(ref nCurStamp);
      long dt = nCurStamp - _dtStart;
      long dtStage = nCurStamp - _dtPreviousStage;
      _dtPreviousStage = nCurStamp;
      long nFrequency = 0;
      QueryPerformanceFrequency(ref nFrequency);
      // A non-empty comment is wrapped in parentheses; an empty one adds nothing to the line.
      if (sComment.Length > 0)
        sComment = "( " + sComment + " )";
      AddLineToLog(" Время:");
      AddLineToLog(" \t затраченное на текущий этап:" + sComment +  ": " + ((float)((float)dtStage/ (float)nFrequency)).ToString("f") + " секунд");
      AddLineToLog(" \t с начала тестирования:" + sComment + ": " + ((float)((float)dt / (float)nFrequency)).ToString("f") + " секунд");
      if (_bFullMashineStamp == true)
      {
        AddCurMashineStamp();
      }

	    AddLineToLog("_____________________________________________________");
      }


    #region Стат
    private long _dtStart;

    /// <summary>
    /// The header is flushed before the counter is read, so the file write is not counted in the
    /// first stage.
    /// </summary>
    public void StartPerfStat()
      {
      AddToLog("#########################################################################\r\n");
      AddSysHeader();
      FlushCachedLogStrings();
      _dtStart = 0;
      _dtPreviousStage = 0;
      QueryPerformanceCounter(ref _dtStart);
      _dtPreviousStage = _dtStart;
      }


   
    private long _dtPreviousStage;

    public void StartLightPerfStat()
    {
        _dtStart = 0;
        _dtPreviousStage = 0;
        QueryPerformanceCounter(ref _dtStart);
        _dtPreviousStage = _dtStart;
    }

    

    #region StopPerfStat

    /// <summary>
    /// Stopping first flushes the file, so the opened file already holds the final stage.
    /// </summary>
    public void StopPerfStatAndShowResult(string sComment, bool bWait = true)
    {
        this.StopPerfStat(sComment);
        // Opens the stat file with its shell-associated program. By default the caller waits until
        // that program exits, when a new process is started for it.
        using (Process p = Process.Start(this._sStatFileName))
            if (bWait == true && p != null)
                p.WaitForExit();
    }

    /// <summary>
    /// StopPerfStat has already flushed, so the text read back includes the final stage; it is
    /// written under the "lornetro perf counter" trace category.
    /// </summary>
    public void StopPerfStatAndTraceResult(string sComment)
    {
        this.StopPerfStat(sComment);
        System.Diagnostics.Trace.Indent();
        System.Diagnostics.Trace.Write(File.ReadAllText(this._sStatFileName) + "\n\r", "lornetro perf counter");
        System.Diagnostics.Trace.Unindent();
    }

    

    public void StopPerfStat()
    {
        this.StopPerfStat("");
    }

    public void StopPerfStat(string sComment)
    {
       // A zero start tick marks "not running", so a second stop returns without writing anything.
       if (_dtStart == 0)
            return;

        WriteCurPerfValue(sComment);

        AddToLog("#########################################################################\r\n");

        FlushCachedLogStrings();

       // Zeroing makes later stops no-ops until StartPerfStat runs again.
       _dtStart = 0;
        _dtPreviousStage = 0;
    }

   

    /// <summary>
    /// Returns the seconds since the stage marker, which is the start or the last
    /// WriteCurPerfValue, not always since the start. It logs nothing and clears both ticks.
    /// </summary>
    public float StopLightPerfStat()
    {
        long nCurStamp = 0;

        QueryPerformanceCounter(ref nCurStamp);
        long dt = nCurStamp - _dtStart;
        long dtStage = nCurStamp - _dtPreviousStage;
        _dtPreviousStage = nCurStamp;
        long nFrequency = 0;
        QueryPerformanceFrequency(ref nFrequency);

        _dtPreviousStage = _dtStart = 0;

        return (float)((float)dtStage / (float)nFrequency);
    }

    #endregion StopPerfStat

    #region ResetPerfStat
    /// <summary>
    /// If timing was not running, StopPerfStat returns at once and only a new header is appended.
    /// </summary>
    public void ResetPerfStat()
    {
        StopPerfStat();
        StartPerfStat();
    }

    #endregion ResetPerfStat

    #endregion Стат
}
}
