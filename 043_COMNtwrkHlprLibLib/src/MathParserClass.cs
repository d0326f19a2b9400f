/*
 * Declares a COM class that implements IMathParser. Constructing it makes the runtime create the
 * COM object registered under this class's Guid, and ParseExpression calls are forwarded to that
 * object.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComImport]
	[Guid("650B1A26-8C77-4FB5-8A37-5110FE8878DF")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(2)]
	public class MathParserClass : IMathParser, MathParser
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(0x00000001)]
		virtual public extern double ParseExpression ([In,MarshalAs(UnmanagedType.BStr)] string sExprToPars,[In,Out] ref bool bError) ;
	}
}
