/*
 * Imports a COM interface that takes arrays through its three setup methods and can produce an
 * activation array for a Guid. It also exposes read-only counts, flags, a time limit and type
 * codes. Dispatch ids run from 1 to 17 in declaration order, and because the interface is dual
 * that order also fixes the vtable slots, so new members must be added at the end.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Interface InmLicense
	/// </summary>
	[ComImport]
	[Guid("847D0E5E-2D1F-4631-945B-1C9006253327")]
	[TypeLibType (4288)]
	public interface InmLicense
	{
		[DispId(0x00000001)]
		void Init ([In] System.Array LicData) ; 
		[DispId(0x00000002)]
		void InitNetworkDefaultActivation ([In] System.Array publicKey) ; 
		[DispId(0x00000003)]
		void AssignNetLic ([In] System.Array LicFromNetworkData) ; 
		[DispId(0x00000004)]
		System.Array CreateNetNodeActivation ([In] ref Guid Id) ; 
		[DispId(0x00000005)]
		void LicenseValidCheck () ; 
		[DispId(0x00000006)]
		System.Array AcademicLic { get; }
		[DispId(0x00000007)]
		int NumIndepVar { get; }
		[DispId(0x00000008)]
		int NumConstraints { get; }
		[DispId(0x00000009)]
		int NumCriteria { get; }
		[DispId(0x0000000A)]
		int NumCalcNode { get; }
		[DispId(0x0000000B)]
		bool IsTimeLimited { get; }
		[DispId(0x0000000C)]
		DateTime TimeLimit { get; }
		[DispId(0x0000000D)]
		bool IsLicServer { get; }
		[DispId(0x0000000E)]
		int GetLicType { get; }
		[DispId(0x0000000F)]
		int GetAproxType { get; }
		[DispId(0x00000010)]
		int GetLicOwnerType { get; }
		/// <summary>
		/// The struct's ushort fields hold values from 0 to 65535, which is narrower than the int
		/// count properties above.
		/// </summary>
		[DispId(0x00000011)]
		LicRequestParams LicParams { get; }
	}
}
