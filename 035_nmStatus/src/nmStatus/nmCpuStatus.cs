using System;
using nmProjInfo;

namespace nmStatus
{
    // Класс хранит состояние всех учавствующих в расчетах процессоров
    public class nmCpuStatus
    {
        // Состояние процессора
        public nmCPUDef CpuDef;

        // Имя процессора для индикации в форме
        public string CpuName;

        // Начало итерации
        public TimeSpan Started = new TimeSpan(0);

        // Номер итерации
        public int IterationNumber = 0;

        // Время выполнения предыдущей итерации
        public TimeSpan PreviousCalcDuration = new TimeSpan(0);

        // Суммарное время выполнения итераций в рамках рассчета
        public TimeSpan FullCalcDuration = new TimeSpan(0);

        /// <summary>
        /// All counters start at zero. The station list sets Started, IterationNumber and the
        /// durations.
        /// </summary>
        public nmCpuStatus(nmCPUDef cpuDef, string cpuName)
        {
            this.CpuDef = cpuDef;
            this.CpuName = cpuName;
        }

        /// <summary>
        /// Returns the display name, which the station list also uses to reject duplicate rows.
        /// </summary>
        public override string ToString()
        {
            return CpuName;
        }

    }
}
