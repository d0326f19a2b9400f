namespace nmShared
{
    /// <summary>
    /// The crash codes that iosoTableInfoCtl (005) compares a protocol point's
    /// crash code with; the values are those iosoTableInfoCtl.WithoutCallIndex.Alternative.cs compares with (-13 timeout, -14 cancelled).
    /// </summary>
    public enum ESharedErrCode
    {
        scTimeout = -13,
        scCanceled = -14
    }
}
