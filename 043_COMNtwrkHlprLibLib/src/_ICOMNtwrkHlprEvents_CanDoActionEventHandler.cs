/*
 * Mirrors CanDoAction; handlers may read and overwrite pnCanDoAction, which is copied back.
 */
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComVisible (false)]
	public delegate void _ICOMNtwrkHlprEvents_CanDoActionEventHandler ([In] int nAction,[In,Out] ref int pnCanDoAction) ; 
}
