/*
 * Imports a COM interface through which callers pass a single integer state value to the COM
 * object.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComImport]
	[Guid("808EFF4B-D880-4188-BAAC-5BFB357892B7")]
	[TypeLibType (4288)]
	public interface IStateManager
	{
		[DispId(0x00000001)]
		void SetState ([In] int State) ; 
	}
}
