namespace nmOptimizerLib
{
    /// <summary>
    /// Kind of an analysis response in the optimizer's files, coded as the calculation core writes it
    /// (0 not passed, 1 min, 2 max, 3 min with both bounds, 4 max with both, 5 min with lower, 6 max
    /// with lower, 7 min with upper, 8 max with upper, 9 both bounds only, 10 lower only, 11 upper only).
    /// </summary>
    public enum nmAnalysisResponseType
    {
        enMinAbs = 1,
        enMaxAbs = 2,
        enMinAbsWithConstrMinMax = 3,
        enMaxAbsWithConstrMinMax = 4,
        enMinAbsWithConstrMin = 5,
        enMaxAbsWithConstrMin = 6,
        enMinAbsWithConstrMax = 7,
        enMaxAbsWithConstrMax = 8,
        enMinMaxConstrMinMax = 9,
        enMinConstrMin = 10,
        enMaxConstrMax = 11,
    }

    /// <summary>
    /// Kind of a synthetic (composite) parameter, coded as nmAnalysisResponseType.
    /// </summary>
    public enum nmSyntheticType
    {
        enMinAbs = 1,
        enMaxAbs = 2,
        enMinAbsWithConstrMinMax = 3,
        enMaxAbsWithConstrMinMax = 4,
        enMinAbsWithConstrMin = 5,
        enMaxAbsWithConstrMin = 6,
        enMinAbsWithConstrMax = 7,
        enMaxAbsWithConstrMax = 8,
        enMinMaxConstrMinMax = 9,
        enMinConstrMin = 10,
        enMaxConstrMax = 11,
    }

    /// <summary>
    /// Status of a calculated point in the exchange files: 1 marks a point whose calculation failed.
    /// </summary>
    public enum nmAMStatus
    {
        enExternalError = 1,
    }
}
