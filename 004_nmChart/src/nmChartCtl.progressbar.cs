/*
 * Updates the progress bar on each tick of a System.Timers timer. Each tick moves onto the UI
 * thread and sets the bar to the milliseconds elapsed since _callStat.StartTime, capped at the
 * bar's Maximum.
 */
using nmProjInfo;
using nmShared;
using nmWinControls;
using System;

namespace nmChart
{
    public partial class nmChartCtl
    {
        /// <summary>
        /// Тикер прогресс-бара
        /// </summary>
        private void _progressCalcTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Invoke(new System.Windows.Forms.MethodInvoker(() => 
            { 
                try
                {
                    // A zero start time means the statistics were cleared, so this tick is logged
                    // and skipped.
                    if (new DateTime(0) == _callStat.StartTime)
                    {
                        nmShared.SharedLog.AddToLog("nmChartCtl._progressCalcTimer_Elapsed: _callStat.StartTime уже был сброшен в нулевую дату, обработка отменена.");
                        return;
                    }
                    var timeDelta = (int)(DateTime.Now - _callStat.StartTime).TotalMilliseconds;
                    // With 1500 ms elapsed and a Maximum of 1000, the value is set to 1000.
                    if (timeDelta > progressBar.Maximum)
                    {
                        progressBar.Value = progressBar.Maximum;
                    }
                    else
                    {
                        progressBar.Value = timeDelta;
                    }
                    ++_counter;
                }
                catch (Exception)
                {
                    // Any failure stops the timer, so no further ticks run.
                    _progressCalcTimer.Stop();
                    return;
                }
            }));
        }
    }
}
