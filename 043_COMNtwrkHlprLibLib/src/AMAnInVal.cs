using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Value of one analysis input in a point.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct AMAnInVal
	{
		public int iID;
		public double dVal;
	}
}
