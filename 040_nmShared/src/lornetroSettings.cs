/*
 * Holds two process-wide static flags; approximation defaults on, Pareto mode off.
 */
using System;

namespace nmShared
{
    public class lornetroSettings
    {
        [NonSerialized]
        public static bool ApproximationIsAvailable = true;
        [NonSerialized]
        public static bool ShowOptimizerParetoMode = false;
    }
}
