namespace SigmaTcp
{
    /// <summary>
    /// The fields of one licence history (statistics) row, in their order: the licence server writes the rows
    /// ('|' between the fields, one row a line) and the window's dlgStatistics reads them.
    /// </summary>
    public enum LicenseStatisticsColumnOrder
    {
        ActionTime,
        LicenseId,
        Action,
        Problem,
        Computer,
        User,
        LicenseFile,
        AdditionalInfo
    }
}
