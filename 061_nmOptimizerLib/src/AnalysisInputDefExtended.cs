/*
 * Holds one string field, sEnum, which defaults to empty.
 */
namespace nmOptimizerLib
{
    public class AnalysisInputDefExtended
    {
        public string sEnum = "";
    }
}
