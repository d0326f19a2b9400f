using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of nmLicenseClass: `new nmLicense()` creates a nmLicenseClass.
	/// </summary>
	[ComImport]
	[Guid("847D0E5E-2D1F-4631-945B-1C9006253327")]
	[CoClass(typeof(nmLicenseClass))]
	public interface nmLicense : InmLicense
	{
	}
}
