/*
 * Keeps call statistics for one model on one connection: the number of finished calls and their
 * summed duration in whole seconds. A call is opened with ProcessStarted and closed with
 * ProcessFinished for the same core ID. Only the finish adds to the totals, using the start time
 * stored in between. ModelStatus groups these records per connection ID.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using nmShared;
using nmSharedConst;
using nmMUI;


namespace nmProjInfo
{
    #region Class: StatisticManager

    /// <summary>
    /// Cохраняет статистику по: 
    /// сколько раз мы обратились к СПИРТу,
    /// затраченное кол-во времени на перерасчет, 
    /// какие модели считались
    /// </summary>
    [Serializable]
    public class ConnectionStatus
    {
        public uint ModelID;
        public string ConnectionID;

        private int _totalCalls = 0;
        public int TotalCalls
        {
            get { return _totalCalls; }
        }

        private int _totalTime = 0;
        public int TotalTime
        {
            get { return _totalTime; }
        }

        //если не списывать счетчики обратно - то процессы будут копиться... и получается неверный результат.
        private Dictionary<uint, DateTime> Processes = new Dictionary<uint, DateTime>();

        public ConnectionStatus()
        {

        }

        public ConnectionStatus(uint idModel, string idConnection)
        {
            ModelID = idModel;
            ConnectionID = idConnection;
        }

        public int AverageCallTime()
        {
            // Averages with Math.Round's default to-even rounding: 10 s over 4 calls is 2.5, which
            // gives 2; with no calls it returns 0.
            if (_totalCalls != 0)
                return (int)Math.Round(((double)_totalTime / (double)_totalCalls));
            return 0;
        }

        public int CurrentProcesses
        {
            get
            {
                // Reads of the running set lock the dictionary itself, as the start and finish
                // methods do.
                lock (Processes)
                {
                    return Processes.Count;
                }
            }
        }


        public void ProcessStarted(uint idCore)
        {
            lock (Processes)
            {
                // A second start for a core already running is ignored, so the first start time is
                // kept.
                if (Processes.ContainsKey(idCore)) return;
                Processes.Add(idCore, DateTime.Now);
                nmProjInfoCls.AddToLog("ProcessStarted. Успешно. Процесс: " + idCore.ToString(), false, null);
            }
        }

        public void ProcessFinished(uint idCore)
        {
            lock (Processes)
            {
                // A finish with no matching start is only logged; the totals stay unchanged.
                if (!Processes.ContainsKey(idCore))
                {
                    nmProjInfoCls.AddToLogAssertIf("ProcessFinished. Процесс не найден: " + idCore.ToString(), true);
                    return;
                }

                // прошло времени по этому ядру
                DateTime now = DateTime.Now;
                int secondsPassed;
                TimeSpan ts = now.Subtract(Processes[idCore]);
                // Duration keeps the span non-negative; a start at 10:00:00 finished at 10:00:02.6
                // adds 3 seconds after rounding.
                ts = ts.Duration();
                secondsPassed = (int)Math.Round(ts.TotalSeconds);

                _totalTime += secondsPassed;
                _totalCalls++;

                Processes.Remove(idCore);
                nmProjInfoCls.AddToLog("ProcessFinished. Успешно. Процесс: " + idCore.ToString(), false, null);
            }
        }

        public void ClearProcesses()
        {
            // Drops running entries without touching the totals, so their later finishes are
            // reported as not found.
            Processes.Clear();
        }

        public void ClearStatistics()
        {
            _totalCalls = 0;
            _totalTime = 0;
            // Resets the totals and also discards running entries, logging a warning when any
            // remain.
            if (Processes.Count != 0)
                nmProjInfoCls.AddToLog("WARNING! Processes.Clear(), когда есть активные процессы: " + Processes.Count.ToString(), false, null);
            Processes.Clear();
        }
    }

    [Serializable]
    public class ModelStatus
    {
        public uint ModelID;
        public int CurrentProcesses()
        {
            // Sums TotalCalls, the finished-call counts, over all connections of the model.
            int res = 0;
            foreach (KeyValuePair<string, ConnectionStatus> kvp in Statistics)
            {
                res += kvp.Value.TotalCalls;
            }
            return res;
        }

        //==String(ConnectionID)
        public Dictionary<string, ConnectionStatus> Statistics = new Dictionary<string, ConnectionStatus>();
    }
    #endregion
}
