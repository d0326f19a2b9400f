using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Managed event interface of the licence server core coclass; no caller subscribes to its events.
	/// </summary>
	[ComVisible(false)]
	[TypeLibType(16)]
	[ComEventInterface(typeof(_IsigmaLicServerCoreEvents), typeof(_IsigmaLicServerCoreEvents_EventProvider))]
	public interface _IsigmaLicServerCoreEvents_Event
	{
	}
}
