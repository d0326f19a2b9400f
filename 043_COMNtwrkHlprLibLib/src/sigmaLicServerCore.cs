using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of sigmaLicServerCoreClass: `new sigmaLicServerCore()` creates a sigmaLicServerCoreClass.
	/// </summary>
	[ComImport]
	[Guid("E3957128-4D36-4001-8328-C89AE67484D5")]
	[CoClass(typeof(sigmaLicServerCoreClass))]
	public interface sigmaLicServerCore : IsigmaLicServerCore, _IsigmaLicServerCoreEvents_Event
	{
	}
}
