namespace nmOptimizerLib
{
    /// <summary>
    /// Response kinds as the SIGMA-E evaluation driver names them, in the coding of
    /// nmAnalysisResponseType: vMxL not passed, Min/Max objectives, Abm/Aam objectives with both
    /// bounds, Aby/Aay with a lower bound, Rbx/Rax with an upper bound, ExB/ExG/ExL constraints only.
    /// </summary>
    public enum ResponseSigmaEType
    {
        resptvMxL = 0,
        resptMin = 1,
        resptMax = 2,
        resptAbm = 3,
        resptAam = 4,
        resptAby = 5,
        resptAay = 6,
        resptRbx = 7,
        resptRax = 8,
        resptExB = 9,
        resptExG = 10,
        resptExL = 11,
    }

    /// <summary>
    /// Synthetic kinds as the SIGMA-E evaluation driver names them, coded as ResponseSigmaEType.
    /// </summary>
    public enum SyntheticSigmaEType
    {
        sentDummy = 0,
        sentMin = 1,
        sentMax = 2,
        sentAlm = 3,
        sentAum = 4,
        sentAlb = 5,
        sentAly = 6,
        sentRlx = 7,
        sentRux = 8,
        sentExB = 9,
        sentExG = 10,
        sentExL = 11,
    }

    /// <summary>
    /// Input kinds: 0 continuous and 1 discrete (ordered values) as the calculation core writes
    /// them; a constant input is not varied by the optimizer.
    /// </summary>
    public enum AnalysisInputType
    {
        aitConstant = 2,
    }

    /// <summary>
    /// Status of an evaluated point: 1 marks a failed calculation (nmAMStatus.enExternalError).
    /// </summary>
    public enum AnalysisExitCode
    {
        aecEvalFail = 1,
    }
}
