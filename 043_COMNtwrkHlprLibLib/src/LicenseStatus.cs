/*
 * Fixes the status codes at 0, 1 and 2, so a default LicenseInfo, whose code is zero, reads as
 * lsExpired.
 */
namespace COMNtwrkHlprLibLib
{
	public enum LicenseStatus
	{
		lsExpired = 0,
		lsFree = 1,
		lsUsed = 2
	}
}
