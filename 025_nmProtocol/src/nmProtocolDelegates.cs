namespace nmProtocol
{
    /// <summary>
    /// nmProtocolFilterDlg.OnApplyChanges: the filters were applied; the protocol grid refills.
    /// </summary>
    public delegate void nmEventHandler_OnApplyChanges(object sender);

    /// <summary>nmProtocolCtl.AppendPoint hands a calculated point to the UI thread through this.</summary>
    public delegate void AppendPointDelegate(nmProjInfo.nmCalcProtocolPoint nmcpp);
}
