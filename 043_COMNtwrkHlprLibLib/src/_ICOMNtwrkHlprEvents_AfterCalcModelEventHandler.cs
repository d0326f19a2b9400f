/*
 * Mirrors the AfterCalcModel callback signature; ComVisible(false) hides it from COM.
 */
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComVisible (false)]
	public delegate void _ICOMNtwrkHlprEvents_AfterCalcModelEventHandler ([In] int iModelID) ; 
}
