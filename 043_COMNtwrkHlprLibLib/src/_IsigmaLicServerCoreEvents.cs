/*
 * Declares a dispatch-only callback interface, called by dispatch id. It reports a license id's
 * new LicenseStatus with an extra string, the same pair that LicenseInfo holds, and passes on log
 * message strings.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(4096)]
	[Guid("5265F837-3477-457C-9649-E471517E5F30")]
	public interface _IsigmaLicServerCoreEvents
	{
		[DispId(0x00000001)]
		void LicenseStatusChanged ([In] int iLicID,[In] LicenseStatus statusCode,[In,MarshalAs(UnmanagedType.BStr)] string sAdditionalInfoString) ; 
		[DispId(0x00000002)]
		void OnLogMessageFromCore ([In,MarshalAs(UnmanagedType.BStr)] string sMessage) ; 
	}
}
