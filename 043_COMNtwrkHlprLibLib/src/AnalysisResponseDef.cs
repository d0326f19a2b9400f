using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// One analysis response of a task, laid out like SyntheticDef.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct AnalysisResponseDef
	{
		public int iID;
		public int iAnalysisResponseType;
		public double dImportance;
		public double dLower;
		public double dUpper;
	}
}
