namespace nmStatus
{
    public delegate nmProjInfo.iosoProjectDataPoint NeedCurrentCtlProtocolPointEventHandler( object sender, nmSharedConst.ModelLinksSources source );
	public delegate void OnUpdateStatusBarNeedEventHandler();
	public delegate void OnSelectMainNvgCtrlNeedEventHandler( nmSharedConst.nmNvgState state );
	/// <summary>
	/// This is a separate type from SolvaTra.OnAbnormalModelEventHandler, so a delegate of one
	/// cannot be assigned to the other.
	/// </summary>
	public delegate void OnAbnormalModelEventHandler( nmProjInfo.nmCPUDef cpuDef, bool bDontConfirm );
	public delegate bool OnTermModelsEventHandler( nmProjInfo.nmCPUDef cpuDef, bool bTerm ); 
}
