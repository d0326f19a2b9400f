using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of RegCodeHelperClass: `new RegCodeHelper()` creates a RegCodeHelperClass.
	/// </summary>
	[ComImport]
	[Guid("A0D4C05A-816A-4A25-B2EB-26A3C35C186E")]
	[CoClass(typeof(RegCodeHelperClass))]
	public interface RegCodeHelper : IRegCodeHelper
	{
	}
}
