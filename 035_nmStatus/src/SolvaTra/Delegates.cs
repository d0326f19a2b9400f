/*
 * Declares the callback signatures and one per-model data record that pass model status, progress,
 * timer, chart and CPU events around the SolvaTra namespace; no logic runs here.
 */
using System;

namespace SolvaTra
{
	public delegate void AddModelDelegate( long iModelID, string iModelName, long iHandler, nmProjInfo.nmModelInfo nmi );
	public delegate void UpdateModelStatusDelegate( long iModelID, nmShared.nmModelModeStatus mmsNewStatus, object additionalInfo );
	public delegate nmShared.nmModelModeStatus GetModelStatusDelegate( long iModelID );
	/// <summary>
	/// The project info is passed by ref, so a handler can swap the caller's nmProjInfoCls
	/// reference itself, not only change its contents.
	/// </summary>
	public delegate void ProjInfoUpdateDelegate( ref nmProjInfo.nmProjInfoCls nmpiProj );
	public delegate void RecommendedPointsUpdateDelegate( nmProjInfo.nmProtocolPoint[] points );
	//==========================================================
	public struct nmCalcInfo
	{
		/// <summary>
		/// nmCalcInfo is a struct, so assigning or passing it copies these fields, and changes made
		/// to a copy do not reach the original.
		/// </summary>
		public long iModelID;
		public string sModelName;
		public nmShared.nmModelModeStatus CalcMode;
		public long iHandler;

		public double dblTimeFrmFrstRun;
		public double dblTimeLastRun;
		public double dblTimeCurRun;
		public long iTimeRunLimit;

		public nmProjInfo.nmModelInfo nmi;
		/// <summary>
		/// Untyped slot for data a caller attaches; a copy of the struct still points to the same
		/// object, and readers must cast it back.
		/// </summary>
		public object Tag;
	}
	public delegate void SetCurValDlgt( int iCurIter, int iCurParOptPnt );
	public delegate void SetTotalValDlgt( nmProjInfo.nmTaskExecuteInfo elExecLimit, bool bStartTimer );
	public delegate bool nmEventHandler_BeforeTimer( object Sender );
	public delegate bool nmEventHandler_DoConnectionTest( object Sender );
	public delegate void nmEventHandler_AfterTimer( object Sender, Double ms );
	public delegate void nmEventHandler_BreakCalculation( object Sender );
	public delegate void OnAbnormalModelEventHandler( nmProjInfo.nmCPUDef cpuDef, bool bDontConfirm );
	public delegate bool OnTermModelEventHandler( nmProjInfo.nmCPUDef cpuDef, bool bTerm );
	public delegate void OnShowCPUSettingsEventHandler();
	public delegate void ChartNotifyCurrentTimeDelegate(long iModelID, int CurrentTime);
	public delegate void ChartNotifyTimeLimitsDelegate(long iModelID, int MinValue, int MaxValue);
	public delegate void OnCurProgressChangedEventHandler( int iMin, int iMax, int iCurVal );
	public delegate void OnStartStopCalcProcessInvitedEventHandler();
	public delegate void CurrentPointsCompleteEventHandler( object sender, nmProjInfo.nmProtocolPoint[] points );
}
