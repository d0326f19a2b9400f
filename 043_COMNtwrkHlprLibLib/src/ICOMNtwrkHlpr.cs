using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Interface of the network helper (model-agent connection, model run, file transfer), with the
	/// members that nmNetworkTools calls. The type library is not in the tree: the IID is the
	/// stand-in's own and the signatures follow the calls.
	/// </summary>
	[ComImport]
	[Guid("7324B281-5CC5-47FD-BA80-C504C7EE3E16")]
	[TypeLibType(4288)]
	public interface ICOMNtwrkHlpr
	{
		[DispId(0x00000001)]
		void ConnectToModelServer ([In,MarshalAs(UnmanagedType.BStr)] string sUserName,[In,MarshalAs(UnmanagedType.BStr)] string sPassword,[In,MarshalAs(UnmanagedType.BStr)] string sSessionID,[In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sServerIP,[In] ushort usPort,[In] int iUseSSL,out bool pbResult) ; 
		[DispId(0x00000002)]
		void ShutdownAllServers ([In] int nShutdownType,out bool pbResult) ; 
		[DispId(0x00000003)]
		void TermModelsByIDContext ([In] int iContextModelID,[In] int nKillMode,out bool pbResult) ; 
		[DispId(0x00000004)]
		System.Array SyncRequest ([In,MarshalAs(UnmanagedType.BStr)] string sUserName,[In,MarshalAs(UnmanagedType.BStr)] string sPassword,[In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sServerIP,[In] ushort usPort,[In,MarshalAs(UnmanagedType.BStr)] string sPathToRequestFile,[In] SyncRequestType requestType,[In] int iUseSSL) ; 
		[DispId(0x00000005)]
		void AsyncRequestBegin ([In,MarshalAs(UnmanagedType.BStr)] string sUserName,[In,MarshalAs(UnmanagedType.BStr)] string sPassword,[In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sServerIP,[In] ushort usPort,[In,MarshalAs(UnmanagedType.BStr)] string sPathToRequestFile,[In] SyncRequestType requestType,[In] int iUseSSL) ; 
		[DispId(0x00000006)]
		System.Array AsyncRequestEnd () ; 
		[DispId(0x00000007)]
		void SyncH2HBathCopy ([In,MarshalAs(UnmanagedType.BStr)] string sUserName,[In,MarshalAs(UnmanagedType.BStr)] string sPassword,[In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sServerIP,[In] ushort usPort,[In,MarshalAs(UnmanagedType.BStr)] string sServerIPDest,[In] ushort usPortDest,[In] int iUseSSL,[In,MarshalAs(UnmanagedType.BStr)] string sCopyTask,out bool pbResult) ; 
		[DispId(0x00000008)]
		void RequestOutFile ([In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sPathToOutFile,out bool pbResult) ; 
		[DispId(0x00000009)]
		void RequestSafeFile ([In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sPathToSafeFile,out bool pbResult) ; 
		[DispId(0x0000000A)]
		void SendInFile ([In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sInFilePath,[In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] System.Array arrInFileContent,out bool pbResult) ; 
		[DispId(0x0000000B)]
		void SendInFile2 ([In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sDstFilePath,[In,MarshalAs(UnmanagedType.BStr)] string sSrcFilePath,out bool pbResult) ; 
		[DispId(0x0000000C)]
		void RunModel ([In] int iModelID,[In] int nRunType,[In,MarshalAs(UnmanagedType.BStr)] string sPathToExec,[In,MarshalAs(UnmanagedType.BStr)] string sParam,[In] bool bShowGUI,[In] int nCompletionSign,[In] double dDelay,out bool pbResult) ; 
		[DispId(0x0000000D)]
		int InitModel ([In] int iModelID,[In] int nRunType,[In,MarshalAs(UnmanagedType.BStr)] string sModelStringID,[In] int iOutFilesCount,[In,MarshalAs(UnmanagedType.BStr)] string sSettings) ; 
		[DispId(0x0000000E)]
		bool CopyFile ([In] int iModelID,[In,MarshalAs(UnmanagedType.BStr)] string sPathFileSrc,[In,MarshalAs(UnmanagedType.BStr)] string sPathFileDest) ; 
		[DispId(0x0000000F)]
		void ClearLog () ; 
		[DispId(0x00000010)]
		void Init ([In,MarshalAs(UnmanagedType.BStr)] string sCacheDirectoryPath) ; 
		[DispId(0x00000011)]
		bool Connected ([In,MarshalAs(UnmanagedType.BStr)] string sSessionID,[In,MarshalAs(UnmanagedType.BStr)] string sServerIP) ; 
		[DispId(0x00000012)]
		int LogWorkMode { set; }
	}
}
