/*
 * Imports a COM interface that takes an nmLicense object as an interface pointer and exchanges
 * arrays with the COM object. It returns generated arrays and accepts activation data.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComImport]
	[Guid("43FED06F-72E9-409E-BF5E-4866C8E5442C")]
	[TypeLibType (4288)]
	public interface IsigmaLicClientCore
	{
		[DispId(0x00000001)]
		void AssignLic ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license) ; 
		[DispId(0x00000002)]
		System.Array CreateNetworkActivationByPublicKey ([In] System.Array publicKey) ; 
		[DispId(0x00000003)]
		System.Array GenNetActivationRequest () ; 
		[DispId(0x00000004)]
		void Activate ([In] System.Array activationData) ; 
	}
}
