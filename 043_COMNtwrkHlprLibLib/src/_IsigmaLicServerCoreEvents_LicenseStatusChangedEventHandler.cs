/*
 * Mirrors LicenseStatusChanged, receiving the license id, its LicenseStatus code and the extra
 * info string.
 */
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComVisible (false)]
	public delegate void _IsigmaLicServerCoreEvents_LicenseStatusChangedEventHandler ([In] int iLicID,[In] LicenseStatus statusCode,[In,MarshalAs(UnmanagedType.BStr)] string sAdditionalInfoString) ; 
}
