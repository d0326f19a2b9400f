/*
 * Mirrors the AfterOutFilesSend callback signature and takes only the model id.
 */
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComVisible (false)]
	public delegate void _ICOMNtwrkHlprEvents_AfterOutFilesSendEventHandler ([In] int iModelID) ; 
}
