/*
 * Imports a COM interface with two parameterless methods, each returning an array from the COM
 * object, with dispatch ids 1 and 2 in declaration order.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Interface IRegCodeHelper
	/// </summary>
	[ComImport]
	[Guid("A0D4C05A-816A-4A25-B2EB-26A3C35C186E")]
	[TypeLibType(4288)]
	public interface IRegCodeHelper
	{
		[DispId(0x00000001)]
		System.Array GetRegCode () ; 
		[DispId(0x00000002)]
		System.Array GetProgID () ; 
	}
}
