using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of StateManagerClass: `new StateManager()` creates a StateManagerClass.
	/// </summary>
	[ComImport]
	[Guid("808EFF4B-D880-4188-BAAC-5BFB357892B7")]
	[CoClass(typeof(StateManagerClass))]
	public interface StateManager : IStateManager
	{
	}
}
