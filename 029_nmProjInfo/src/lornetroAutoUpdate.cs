using System;
using nmShared;
using nmSharedConst;

namespace nmProjInfo
{
    /// <summary>
    /// Описывает состояние автообновления для одной модели
    /// </summary>
    [Serializable, System.Diagnostics.DebuggerDisplay("Use: {Use}, EveryNum: {EveryNum}, Delay: {Delay}")]
    public class lornetroAutoUpdate
    {
        /// <summary>
        /// Выполнять каждый EveryNum-вызов.
        /// </summary>
        public int EveryNum = 1;
        /// <summary>
        /// Задержка в минутах перед следующим автообновлением.
        /// </summary>
        public int Delay = 0;
        /// <summary>
        /// Автообновление включено
        /// </summary>
        public bool Use = false;

        /// <summary>
        /// Starts at tick 0, so the first delay check always sees enough elapsed time.
        /// </summary>
        System.DateTime _lastAuto = new System.DateTime(0);

        /// <summary>
        /// Проверить условия автообновления
        /// </summary>
        public bool CheckAutoUpdateConditions(int callNumber)
        {
            //требует ли модель автообновление
            if (!Use) return false;
            //делать ли автообновление при данном вызове
            if (1 != callNumber && (callNumber - 1) % EveryNum != 0) return false;
            //ждать ли тайм-аута
            if (Delay <= 0) return true;
            // Reached only when Use is set, callNumber is 1 or one more than a multiple of
            // EveryNum, and Delay is positive. With EveryNum 3, calls 1, 4 and 7 pass. A zero
            // EveryNum throws for any call but the first.
            var dd = DateTimeExtension.NowUTC(default(System.DateTime)).Subtract(_lastAuto);
            // Delay is in minutes. With Delay 10 and the last commit 4 minutes ago, the check
            // fails until 10 minutes have passed.
            if (dd.TotalMinutes < Delay)
                return false;
            return true;
        }

        /// <summary>
        /// закомитить автообновление, запомнив время
        /// </summary>
        public void CommitAutoUpdate()
        {
            // The check does not record anything, so this must be called after an update runs for
            // Delay to take effect.
            ResetAutoUpdateLastDate(DateTimeExtension.NowUTC(default(System.DateTime)));
        }

        /// <summary>
        /// сбросить последнюю дату автообновления
        /// </summary>
        public void ResetAutoUpdateLastDate(System.DateTime lastAuto)
        {
            _lastAuto = lastAuto;
        }

        /// <summary>
        /// скопировать
        /// </summary>
        public void CopyTo(lornetroAutoUpdate au)
        {
            au.Delay = this.Delay;
            au.EveryNum = this.EveryNum;
            au.Use = this.Use;
            // The last-commit time is copied too, so the target continues the same delay window.
            au.ResetAutoUpdateLastDate(this._lastAuto);
        }
    }
}
