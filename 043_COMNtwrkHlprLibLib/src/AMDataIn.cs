using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// One point read from task input data: the AMAnInVal records of its inputs.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct AMDataIn
	{
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD, SafeArrayUserDefinedSubType = typeof(AMAnInVal))]
		public System.Array arrAnInVal;
	}
}
