using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of FontCOMHelperClass: `new FontCOMHelper()` creates a FontCOMHelperClass.
	/// </summary>
	[ComImport]
	[Guid("1EA69454-EA01-43FF-B6C1-2DEA6CBBF716")]
	[CoClass(typeof(FontCOMHelperClass))]
	public interface FontCOMHelper : IFontCOMHelper
	{
	}
}
