/*
 * Imports a one-method COM interface that takes an integer font value and returns a first and a
 * last character code through out parameters.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Interface IFontCOMHelper
	/// </summary>
	[ComImport]
	[TypeLibType(4288)]
	[Guid("1EA69454-EA01-43FF-B6C1-2DEA6CBBF716")]
	public interface IFontCOMHelper
	{
		[DispId(0x00000001)]
		void GetFontInfo ([In] int varFont,out int FirstChar,out int LastChar) ; 
	}
}
