/*
 * Pairs a LicenseStatus code with a BSTR string; with Pack=4 the int-sized enum sits at offset 0
 * and the string pointer at offset 4.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[Guid("9DAA05EE-14FD-424C-9707-D05E23DC1640")]
	[StructLayout (LayoutKind.Sequential,Pack=4)]
	public struct LicenseInfo
	{
		public LicenseStatus statusCode ;
		[MarshalAs(UnmanagedType.BStr)]
		public string sAdditionalInfoString ;
	}
}
