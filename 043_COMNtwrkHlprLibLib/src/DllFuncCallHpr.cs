using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of DllFuncCallHprClass: `new DllFuncCallHpr()` creates a DllFuncCallHprClass.
	/// </summary>
	[ComImport]
	[Guid("673B3067-DE10-4155-9085-330A42D0043C")]
	[CoClass(typeof(DllFuncCallHprClass))]
	public interface DllFuncCallHpr : IDllFuncCallHpr
	{
	}
}
