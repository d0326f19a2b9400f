/*
 * Declares a dispatch-only callback interface whose methods are invoked through IDispatch by
 * dispatch id, so the ids, not the declaration order, must match. Most callbacks carry an
 * iModelID, and some return values to the caller through out or ref parameters.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComImport]
	[Guid("2BF186F5-169E-4098-A250-CCC28CE203FD")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(4096)]
	public interface _ICOMNtwrkHlprEvents
	{
		[DispId(0x00000001)]
		void BeforeOutFilesSend ([In] int iModelID) ; 
		[DispId(0x00000002)]
		void OnOutFileContentAvailable ([In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sOutFileName,[In] System.Array arrFileContent) ; 
		[DispId(0x00000003)]
		void AfterOutFilesSend ([In] int iModelID) ; 
		/// <summary>
		/// The handler must assign pnAbortCalc because it is an out parameter, and that value goes
		/// back to the caller.
		/// </summary>
		[DispId(0x00000004)]
		void BeforeCalcModel ([In] int iModelID,out int pnAbortCalc) ; 
		[DispId(0x00000005)]
		void AfterCalcModel ([In] int iModelID) ; 
		[DispId(0x00000006)]
		void OnRequestFileContentAvailable ([In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sFileName,[In] System.Array arrFileContent) ; 
		/// <summary>
		/// iRetVal arrives holding the caller's value, and any change the handler makes is copied
		/// back.
		/// </summary>
		[DispId(0x00000007)]
		void OnError ([In] int iModelID,[In] int iErrLong,[In,MarshalAs(UnmanagedType.BStr)] string sErrString,[In,Out] ref int iRetVal) ; 
		[DispId(0x00000008)]
		void OnServerReceivedShutdownCommand ([In] int nShutdownType) ; 
		[DispId(0x00000009)]
		void CanDoAction ([In] int nAction,[In,Out] ref int pnCanDoAction) ; 
		[DispId(0x0000000A)]
		void AfterH2HItemCopy ([In,MarshalAs(UnmanagedType.BStr)] string sCopiedItemName,out bool pbAbortAllCopy) ; 
		[DispId(0x0000000B)]
		void ModelTerminated ([In] int iModelID) ; 
	}
}
