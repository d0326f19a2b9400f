using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of sigmaLicClientCoreClass: `new sigmaLicClientCore()` creates a sigmaLicClientCoreClass.
	/// </summary>
	[ComImport]
	[Guid("43FED06F-72E9-409E-BF5E-4866C8E5442C")]
	[CoClass(typeof(sigmaLicClientCoreClass))]
	public interface sigmaLicClientCore : IsigmaLicClientCore, _IsigmaLicClientCoreEvents_Event
	{
	}
}
