/*
 * Imports a COM interface whose single method takes an expression string as a BSTR and returns a
 * double, with a bool that is passed in and copied back.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Interface IMathParser
	/// </summary>
	[ComImport]
	[Guid("1C559014-6A1F-4272-B989-EFBE4C4457B1")]
	[TypeLibType(4288)]
	public interface IMathParser
	{
		[DispId(0x00000001)]
		double ParseExpression ([In,MarshalAs(UnmanagedType.BStr)] string sExprToPars,[In,Out] ref bool bError) ; 
	}
}
