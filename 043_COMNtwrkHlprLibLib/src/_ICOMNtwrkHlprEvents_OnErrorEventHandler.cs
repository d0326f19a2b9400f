/*
 * Mirrors OnError; iRetVal comes in with a value, and the handler's change is copied back.
 */
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComVisible (false)]
	public delegate void _ICOMNtwrkHlprEvents_OnErrorEventHandler ([In] int iModelID,[In] int iErrLong,[In,MarshalAs(UnmanagedType.BStr)] string sErrString,[In,Out] ref int iRetVal) ; 
}
