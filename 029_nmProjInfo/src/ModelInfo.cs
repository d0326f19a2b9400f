/*
 * Provides two ways to bring one custom-property dictionary up to date from another: Merge, which
 * overwrites or adds entries and shares their values, and CloneFrom, which replaces everything
 * with copies. Also defines iosoAutoUpdate, which decides whether an automatic update may run.
 * That decision depends on a switch, a call-count interval and a minimum gap in minutes since the
 * last committed update.
 */
using System;
using System.Collections.Generic;
using iosoLog;
using nmOptimizerLib;
using System.Security.Cryptography;
using nmShared;
using Newtonsoft.Json;
using System.Security.Policy;
using nmNetworkTools;
using System.Windows;
using nmSharedConst;

namespace nmProjInfo
{
    public static class ModelCustomPropertiesExtension
    {

        /// <summary>
        /// Keys found only in the old dictionary stay. For keys in the new one, the value object
        /// itself is stored, not a copy, so both dictionaries then share it.
        /// </summary>
        public static void Merge(this Dictionary<string, nmModelInfo.CustomProperty> oldCustomProperties, Dictionary<string, nmModelInfo.CustomProperty> newCustomProperties)
        {
            foreach (var item in newCustomProperties)
            {
                if (oldCustomProperties.ContainsKey(item.Key))
                {
                    oldCustomProperties[item.Key] = item.Value;
                    continue;
                }
                else
                {
                    oldCustomProperties.Add(item.Key, item.Value);
                    continue;
                }
            }
        }


        /// <summary>
        /// Empties the target, then fills it with copies made through CreateCopy, and returns the
        /// same dictionary so the call can be chained.
        /// </summary>
        public static Dictionary<string, nmModelInfo.CustomProperty> CloneFrom(this Dictionary<string, nmModelInfo.CustomProperty> oldCustomProperties, Dictionary<string, nmModelInfo.CustomProperty> newCustomProperties)
        {
             oldCustomProperties.Clear();

            foreach (var item in newCustomProperties)
            {
                oldCustomProperties.Add(item.Key, item.Value.CreateCopy());
            }
            return oldCustomProperties;
        }
    }

    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Use: {Use}, EveryNum: {EveryNum}, Delay: {Delay}")]
    public class iosoAutoUpdate
    {
        private DateTime _lastAuto = new DateTime(0L);
        public int Delay = 0;
        public int EveryNum = 1;
        public bool Use = false;

        /// <summary>
        /// Passes on calls 1, 1+EveryNum, 1+2·EveryNum and so on; with EveryNum 3, calls 1, 4 and 7
        /// pass. Any call other than the first then also needs at least Delay minutes since
        /// _lastAuto. EveryNum must not be 0.
        /// </summary>
        public bool CheckAutoUpdateConditions(int callNumber)
        {
            if (!Use)
                return false;

            if (callNumber != 1 && (callNumber - 1) % EveryNum != 0)
                return false;

            // _lastAuto starts at DateTime tick 0, so the time test passes until CommitAutoUpdate
            // or ResetAutoUpdateLastDate sets it.
            if (Delay <= 0)
                return true;

            var ts = DateTimeExtension.NowUTC().Subtract(_lastAuto);
            if (ts.TotalMinutes < Delay)
                return false;

            return true;
        }

        /// <summary>
        /// will be written thru ExtApi::CommitTheState()
        /// </summary>
        public void CommitAutoUpdate()
        {
            ResetAutoUpdateLastDate(DateTimeExtension.NowUTC());

        }

        /// <summary>
        /// will not be written thru ExtApi::CommitTheState()
        /// </summary>
        /// <param name="lastAuto"></param>
        public void ResetAutoUpdateLastDate(DateTime lastAuto)
        {
            _lastAuto = lastAuto;
        }

        /// <summary>
        /// Copies _lastAuto as well, so the target keeps the same delay window.
        /// </summary>
        public void CopyTo(iosoAutoUpdate au)
        {
            au.Delay = this.Delay;
            au.EveryNum = this.EveryNum;
            au.Use = this.Use;
            au.ResetAutoUpdateLastDate(this._lastAuto);
        }
    }
}
