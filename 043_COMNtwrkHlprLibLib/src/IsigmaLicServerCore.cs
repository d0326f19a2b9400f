/*
 * Imports a COM interface that holds licenses keyed by an int iLicID, turns incoming packet arrays
 * into answer arrays, and reports status for each id as a LicenseInfo record. The same iLicID and
 * status pair appear in the LicenseStatusChanged callback of _IsigmaLicServerCoreEvents.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Interface IsigmaLicServerCore
	/// </summary>
	[ComImport]
	[Guid("E3957128-4D36-4001-8328-C89AE67484D5")]
	[TypeLibType (4288)]
	public interface IsigmaLicServerCore
	{
		[DispId(0x00000001)]
		void InitServer ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license) ; 
		[DispId(0x00000002)]
		void AddSharedLicense (int iLicID,[In,MarshalAs(UnmanagedType.Interface)] nmLicense sharedLicense) ; 
		[DispId(0x00000003)]
		void RemoveLicense (int iLicID) ; 
		[DispId(0x00000004)]
		System.Array DoLowLevelPacketProcessing ([In] System.Array Packet,[In,MarshalAs(UnmanagedType.BStr)] string sClient) ; 
		/// <summary>
		/// The out byte needs no starting value, because the callee writes it alongside the
		/// returned array.
		/// </summary>
		[DispId(0x00000005)]
		System.Array DoHighLevelPacketProcessing ([In] byte packetType,[In] System.Array PacketData,out byte pAnswerPacketType) ; 
		[DispId(0x00000006)]
		LicenseInfo GetLicenseStatus (int iLicID) ; 
		[DispId(0x00000007)]
		void LicensesValidCheck () ; 
	}
}
