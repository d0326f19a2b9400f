using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// One analysis input of a task: id, type (0 = dependent, no bounds) and bounds.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct AnalysisInputDef
	{
		public int iID;
		public int iAnalysisInputType;
		public double dLower;
		public double dUpper;
	}
}
