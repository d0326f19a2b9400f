/*
 * Declares a COM class that implements IRegCodeHelper. Constructing it creates the COM object
 * registered under this class's Guid, and the runtime forwards both extern methods to that object,
 * so they have no managed body.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComImport]
	[Guid("965E80B1-F9E5-48CD-AAA4-259068DB13E6")]
	[TypeLibType(2)]
	[ClassInterface(ClassInterfaceType.None)]
	public class RegCodeHelperClass : IRegCodeHelper, RegCodeHelper
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(0x00000001)]
		virtual public extern System.Array GetRegCode () ; 
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(0x00000002)]
		virtual public extern System.Array GetProgID () ; 
	}
}
