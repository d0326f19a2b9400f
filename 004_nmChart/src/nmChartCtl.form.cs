/*
 * Declares the chart control as a UserControl with two nested helper types. CallStatistics adds up
 * call counts and elapsed milliseconds. Start stamps the start time, then Complete or Break adds
 * the time elapsed since it. Complete also counts the call as completed, and the averages divide
 * by those counts. CtrlStatus holds an ID and two flags.
 */
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using System;
using System.Windows.Forms;
using nmWinControls;
using System.Timers;

namespace nmChart
{
    /// <summary>
    /// Контрол корешков
    /// </summary>
    public partial class nmChartCtl : UserControl
    {
        /// <summary>
        /// статистика колов
        /// </summary>
        private class CallStatistics
        {
            public int TotalCalls { get { return _totalCalls; } }
            public int CompletedCalls { get { return _completedCalls; } }
            public Double TotalMillisecods { get { return _totalMillisecods; } }
            public Double CompletedMillisecods { get { return _completedMillisecods; } }
            /// <summary>
            /// Zero calls give an average of 0 instead of a division by zero. For example, 3 calls
            /// totalling 900 ms average 300 ms.
            /// </summary>
            public Double AverageTotalMillisecods { get { return (0 == TotalCalls) ? 0 : TotalMillisecods / TotalCalls; } }
            public Double AverageCompletedMillisecods { get { return (0 == CompletedCalls) ? 0 : CompletedMillisecods / CompletedCalls; } }
            public DateTime StartTime { get { return _startTime; } }

            public void Clear()
            {
                // A DateTime(0) start time marks the statistics as not started. Complete, Break
                // and the progress timer all test for it.
                _startTime = new DateTime(0);
                _totalCalls = _completedCalls = 0;
                _totalMillisecods = _completedMillisecods = 0;
            }
            public void Start()
            {
                _startTime = DateTime.Now;
                // Completed time is part of total time, so if it ever exceeds the total, the state
                // is logged and clamped. When the clamp leaves 0 ms, the completed count is reset
                // too.
                if (_completedMillisecods > _totalMillisecods)
                {
                    nmShared.SharedLog.AddToLog("WARNING! CallStatistics.Start. Недопустимо: _completedMillisecods > _totalMillisecods. Принудительно скорректировано.");
                    _completedMillisecods = _totalMillisecods;
                    if (0 == _completedMillisecods)
                    {
                        _completedCalls = 0;
                    }
                }
            }
            public void Complete()
            {
                // A call made without Start is logged and started on the spot, so it adds almost
                // no time.
                if (_startTime == new DateTime(0))
                {
                    nmShared.SharedLog.AddToLog("ERROR! ASSERT! CallStatistics.Complete. Не инициализировано время старта.");
                    Start();
                }
                // Complete adds the elapsed time to both totals and increments both counts, while
                // Break adds only to the totals. The start time is not reset, so a second call
                // without Start measures from the same start.
                _totalMillisecods += (DateTime.Now - _startTime).TotalMilliseconds;
                _completedMillisecods += (DateTime.Now - _startTime).TotalMilliseconds;
                ++_completedCalls;
                ++_totalCalls;
            }
            public void Break()
            {
                if (_startTime == new DateTime(0))
                {
                    nmShared.SharedLog.AddToLog("ERROR! ASSERT! CallStatistics.м. Не инициализировано время старта.");
                    Start();
                }
                _totalMillisecods += (DateTime.Now - _startTime).TotalMilliseconds;
                ++_totalCalls;
            }
            private int _totalCalls = 0;
            private int _completedCalls = 0;
            private Double _totalMillisecods = 0;
            private Double _completedMillisecods = 0;
            private DateTime _startTime = new DateTime(0);
        }

        public class CtrlStatus
        {
            public CtrlStatus() { }
            public int uiID;
            public bool bLeftExp;
            public bool bRightExp;
        }
    }
}
