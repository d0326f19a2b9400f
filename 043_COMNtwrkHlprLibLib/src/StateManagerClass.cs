/*
 * Declares a COM class that implements IStateManager. Constructing it creates the COM object
 * registered under this class's Guid, and SetState calls are forwarded to that object.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComImport]
	[TypeLibType(2)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("6947C8C9-5CC2-41BC-B84C-3CF3D69B66EB")]
	public class StateManagerClass : IStateManager, StateManager
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(0x00000001)]
		virtual public extern void SetState ([In] int State) ; 
	}
}
