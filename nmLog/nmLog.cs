// nmLog: the program's text log (namespace iosoLog). Each instance writes one log file, named by the
// caller (nmSharedConst.nmLogFileName...), beside the program.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace iosoLog
{
    public class nmLog
    {
        static readonly object _sync = new object();

        readonly string _fileName;
        readonly bool _addTime;
        bool _keepOld;

        /// <summary>
        /// fileName: the log file (relative names lie beside the program). AddTime: each line starts with
        /// the time. LoadAtStart: the lines already in the file are kept; else the first line written
        /// starts the file anew.
        /// </summary>
        public nmLog(string fileName, bool AddTime = true, bool LoadAtStart = true)
        {
            _fileName = FullName(fileName);
            _addTime = AddTime;
            _keepOld = LoadAtStart;
        }

        /// <summary>While locked, nothing is written.</summary>
        public bool Locked { get; set; }

        public static string NowString
        {
            get { return DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff"); }
        }

        static string FullName(string fileName)
        {
            return Path.IsPathRooted(fileName) ? fileName : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        public void Add(string sStr)
        {
            Add(sStr, (string)null);
        }

        /// <summary>
        /// The line is an assertion: it is written (and reported to the trace listeners) only when
        /// assert holds, as in AddToLogAssertIf(message, condition).
        /// </summary>
        public void Add(string sStr, bool assert)
        {
            if (!assert)
                return;
            Add(sStr);
            Trace.TraceError(sStr);
        }

        /// <summary>The exception is always written; assert also reports it to the trace listeners.</summary>
        public void Add(string sStr, Exception e, bool assert = true)
        {
            string text = e == null ? sStr : sStr + "\r\n" + e;
            Add(text);
            if (assert)
                Trace.TraceError(text);
        }

        /// <summary>alterLogFileName, when given, takes the line instead of this log's file.</summary>
        public void Add(string sStr, string alterLogFileName)
        {
            if (Locked)
                return;
            string line = (_addTime ? NowString + "\t" : "") + sStr + "\r\n";
            lock (_sync)
            {
                try
                {
                    if (alterLogFileName != null)
                        File.AppendAllText(FullName(alterLogFileName), line, Encoding.UTF8);
                    else
                    {
                        if (_keepOld)
                            File.AppendAllText(_fileName, line, Encoding.UTF8);
                        else
                            File.WriteAllText(_fileName, line, Encoding.UTF8);
                        _keepOld = true;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("nmLog: " + ex.Message);
                }
            }
        }

        public void Clear()
        {
            Clear(_fileName);
            _keepOld = true;
        }

        public void Clear(string fileName)
        {
            if (Locked)
                return;
            lock (_sync)
            {
                try
                {
                    File.WriteAllText(FullName(fileName), "");
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("nmLog: " + ex.Message);
                }
            }
        }

        #region Visual log: the calculation cores and their state
        static readonly nmLog _visual = new nmLog("IOSO_Log_Visual.txt", true, false);
        static readonly Dictionary<string, int> _coreCalcNum = new Dictionary<string, int>();

        public static void ClearVisual()
        {
            lock (_coreCalcNum)
                _coreCalcNum.Clear();
            _visual.Clear();
        }

        public static void AddVisual(string msg)
        {
            _visual.Add(msg);
        }

        public static void AddCore(string ip)
        {
            lock (_coreCalcNum)
                _coreCalcNum[ip] = 0;
            _visual.Add("core " + ip + " added");
        }

        public static void SetCoreStatus(string ip, string status)
        {
            _visual.Add("core " + ip + ": " + status);
        }

        public static void IncCoreCalcNum(string ip)
        {
            int n;
            lock (_coreCalcNum)
            {
                _coreCalcNum.TryGetValue(ip, out n);
                _coreCalcNum[ip] = ++n;
            }
            _visual.Add("core " + ip + ": calculation " + n);
        }
        #endregion
    }
}
