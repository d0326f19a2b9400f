namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Log modes of the network helper (LogWorkMode): cache mode and sub-log mode.
	/// </summary>
	public enum LogWorkModesConstants
	{
		cLog_Work_Mode_Cache = 0,
		cLog_Work_Mode_Sub_Log = 2
	}
}
