using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of COMNtwrkHlprClass: `new COMNtwrkHlpr()` creates a COMNtwrkHlprClass.
	/// </summary>
	[ComImport]
	[Guid("7324B281-5CC5-47FD-BA80-C504C7EE3E16")]
	[CoClass(typeof(COMNtwrkHlprClass))]
	public interface COMNtwrkHlpr : ICOMNtwrkHlpr
	{
	}
}
