/*
 * With Pack=8 the two ints take offsets 0 and 4 and the three doubles take 8, 16 and 24, for 32
 * bytes in all.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[Guid("1D16F756-3A3E-4627-995F-47FC60604735")]
	[StructLayout (LayoutKind.Sequential,Pack=8)]
	public struct SyntheticDef
	{
		public int iID ;
		public int iSyntheticType ;
		public double dImportance ;
		public double dLower ;
		public double dUpper ;
	}
}
