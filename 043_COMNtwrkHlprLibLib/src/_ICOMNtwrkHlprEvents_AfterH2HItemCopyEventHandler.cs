/*
 * Mirrors AfterH2HItemCopy; a handler must assign pbAbortAllCopy because it is an out parameter.
 */
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComVisible (false)]
	public delegate void _ICOMNtwrkHlprEvents_AfterH2HItemCopyEventHandler ([In,MarshalAs(UnmanagedType.BStr)] string sCopiedItemName,out bool pbAbortAllCopy) ; 
}
