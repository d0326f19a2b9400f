/*
 * Lays out four ushort counts with 2-byte packing, which gives offsets 0, 2, 4 and 6 and a total
 * size of 8 bytes.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[Guid("4D45D70C-5405-4C27-BBC1-12C11013656B")]
	[StructLayout (LayoutKind.Sequential,Pack=2)]
	public struct LicRequestParams
	{
		public ushort usIndepVarNum ;
		public ushort usConstraintsNum ;
		public ushort usCriteriaNum ;
		public ushort usNumCalcNode ;
	}
}
