using System;
namespace nmShared
{
    /// <summary>
    /// Направление сортировки
    /// </summary>
    [Serializable]
    public enum nmGridSortDirection
    {
        /// <summary>
        /// Ascendent is zero, so it is the value of an unset field.
        /// </summary>
        Ascendent = 0,
        Descendent = 1,
        nmGSDAscend = Ascendent, // the name that nmGraphs uses
        None = 2,
        Ascending = Ascendent, Descending = Descendent, nmGridSortNone = None, // The same values under the names that nmProjSettings uses.
        nmGridSortDirAsc = Ascendent, nmGridSortDirDesc = Descendent // The names that nmMain uses.
    }
}
