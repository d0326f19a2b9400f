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
		/// <summary>
		/// All license data arrives as untyped SAFEARRAYs.
		/// </summary>
		[DispId(0x00000001)]
		void Init ([In] System.Array LicData) ; 
		[DispId(0x00000002)]
		void InitNetworkDefaultActivation ([In] System.Array publicKey) ; 
		[DispId(0x00000003)]
		void AssignNetLic ([In] System.Array LicFromNetworkData) ; 
		/// <summary>
		/// Id is passed by reference only for COM marshalling of the GUID.
		/// </summary>
		[DispId(0x00000004)]
		System.Array CreateNetNodeActivation ([In] ref Guid Id) ; 
		[DispId(0x00000005)]
		void LicenseValidCheck () ; 
	}
}
