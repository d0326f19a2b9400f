/*
 * Mirrors OnOutFileContentAvailable, passing the model id, a file name as a BSTR and the content
 * array.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComVisible (false)]
	public delegate void _ICOMNtwrkHlprEvents_OnOutFileContentAvailableEventHandler ([In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sOutFileName,[In] System.Array arrFileContent) ; 
}
