/*
 * Imports a COM interface that builds and inspects packet arrays, and every one of its methods
 * takes an nmLicense object first. GenerateNLRequestPacket turns a LicRequestParams record into an
 * array, and GetSLRequestParameters recovers such a record from a request array. The other methods
 * map arrays to arrays, or read a byte type or an int id from a packet.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Interface IsigmaNLPacketGenerator
	/// </summary>
	[ComImport]
	[Guid("307DEB16-F1F2-45BA-82FC-0BA27CF2A3F8")]
	[TypeLibType (4288)]
	public interface IsigmaNLPacketGenerator
	{
		[DispId(0x00000001)]
		System.Array GenerateNLRequestPacket ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license,[In] LicRequestParams reqParams) ; 
		/// <summary>
		/// reqParams is an out struct of four ushorts, 8 bytes under Pack=2, and the callee fills
		/// it in.
		/// </summary>
		[DispId(0x00000002)]
		void GetSLRequestParameters ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license,[In] System.Array RequestPacket,out LicRequestParams reqParams) ; 
		[DispId(0x00000003)]
		System.Array GetNLFromSLAnswer ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license,[In] System.Array SLAnswerPacket) ; 
		[DispId(0x00000004)]
		System.Array GenerateNLUpdatePacket ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license,[In] System.Array currentNL) ; 
		[DispId(0x00000005)]
		System.Array GenerateNLReleasePacket ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license,[In] System.Array currentNL) ; 
		[DispId(0x00000006)]
		byte GetPacketType ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license,[In] System.Array Packet) ; 
		[DispId(0x00000007)]
		int GetPacketNLID ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license,[In] System.Array Packet) ; 
	}
}
