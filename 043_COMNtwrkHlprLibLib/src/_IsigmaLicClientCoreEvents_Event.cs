using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Managed event interface of the licence client core coclass; no caller subscribes to its events.
	/// </summary>
	[ComVisible(false)]
	[TypeLibType(16)]
	public interface _IsigmaLicClientCoreEvents_Event
	{
	}
}
