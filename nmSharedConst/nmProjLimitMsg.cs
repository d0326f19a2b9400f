// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmProjLimitMsg
    {
        public static string sErr_NumberOfIndependentVariablesMax = "The number of independent variables exceeds the maximum ({0}).";
        public static string sErr_NumberOfCriteriaMin = "The number of criteria is below the minimum ({0}).";
        public static string sErr_NumberOfCriteriaMax = "The number of criteria exceeds the maximum ({0}).";
        public static string sErr_NumberOfConstraintsMax = "The number of constraints exceeds the maximum ({0}).";
        public static string sErr_NumberOfInitialPointsMax = "The number of initial points exceeds the maximum.";
        public static string sErr_NumberOfParetoPointsMax = "The number of Pareto points exceeds the maximum.";
    }
}
