namespace nmOptimizerLib
{
    /// <summary>
    /// The optimizer driver of the calculation core (058). Only what the files of this library name
    /// is here: the reasons an optimization run ends, which OnOptFinishedEventHandler hands on.
    /// </summary>
    public partial class nmOptimizer
    {
        public enum StopContexts
        {
            Unknown,
            Normal,
            Completed,
            OptimizerUnplanedStop,
            MergingRemainingPointsFromParametricQueue
        }
    }
}
