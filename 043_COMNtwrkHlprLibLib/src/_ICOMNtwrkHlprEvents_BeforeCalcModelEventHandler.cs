/*
 * Mirrors BeforeCalcModel; handlers must assign the out parameter pnAbortCalc before returning.
 */
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComVisible (false)]
	public delegate void _ICOMNtwrkHlprEvents_BeforeCalcModelEventHandler ([In] int iModelID,out int pnAbortCalc) ; 
}
