using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass of the network helper; nmNetworkTools derives its singleton from it. The CLSID is the
	/// stand-in's own (the type library is not in the tree).
	/// </summary>
	[ComImport]
	[Guid("569D38C5-43FD-4459-941C-C3899D48BAB3")]
	[TypeLibType(2)]
	[ClassInterface(ClassInterfaceType.None)]
	public class COMNtwrkHlprClass : ICOMNtwrkHlpr, COMNtwrkHlpr
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void ConnectToModelServer([In, MarshalAs(UnmanagedType.BStr)] string sUserName, [In, MarshalAs(UnmanagedType.BStr)] string sPassword, [In, MarshalAs(UnmanagedType.BStr)] string sSessionID, [In] int iModelID, [In, MarshalAs(UnmanagedType.BStr)] string sServerIP, [In] ushort usPort, [In] int iUseSSL, out bool pbResult);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern void ShutdownAllServers([In] int nShutdownType, out bool pbResult);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern void TermModelsByIDContext([In] int iContextModelID, [In] int nKillMode, out bool pbResult);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern System.Array SyncRequest([In, MarshalAs(UnmanagedType.BStr)] string sUserName, [In, MarshalAs(UnmanagedType.BStr)] string sPassword, [In] int iModelID, [In, MarshalAs(UnmanagedType.BStr)] string sServerIP, [In] ushort usPort, [In, MarshalAs(UnmanagedType.BStr)] string sPathToRequestFile, [In] SyncRequestType requestType, [In] int iUseSSL);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern void AsyncRequestBegin([In, MarshalAs(UnmanagedType.BStr)] string sUserName, [In, MarshalAs(UnmanagedType.BStr)] string sPassword, [In] int iModelID, [In, MarshalAs(UnmanagedType.BStr)] string sServerIP, [In] ushort usPort, [In, MarshalAs(UnmanagedType.BStr)] string sPathToRequestFile, [In] SyncRequestType requestType, [In] int iUseSSL);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern System.Array AsyncRequestEnd();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void SyncH2HBathCopy([In, MarshalAs(UnmanagedType.BStr)] string sUserName, [In, MarshalAs(UnmanagedType.BStr)] string sPassword, [In] int iModelID, [In, MarshalAs(UnmanagedType.BStr)] string sServerIP, [In] ushort usPort, [In, MarshalAs(UnmanagedType.BStr)] string sServerIPDest, [In] ushort usPortDest, [In] int iUseSSL, [In, MarshalAs(UnmanagedType.BStr)] string sCopyTask, out bool pbResult);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern void RequestOutFile([In] int iModelID, [In, MarshalAs(UnmanagedType.BStr)] string sPathToOutFile, out bool pbResult);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern void RequestSafeFile([In] int iModelID, [In, MarshalAs(UnmanagedType.BStr)] string sPathToSafeFile, out bool pbResult);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern void SendInFile([In] int iModelID, [In, MarshalAs(UnmanagedType.BStr)] string sInFilePath, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] System.Array arrInFileContent, out bool pbResult);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(11)]
		public virtual extern void SendInFile2([In] int iModelID, [In, MarshalAs(UnmanagedType.BStr)] string sDstFilePath, [In, MarshalAs(UnmanagedType.BStr)] string sSrcFilePath, out bool pbResult);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(12)]
		public virtual extern void RunModel([In] int iModelID, [In] int nRunType, [In, MarshalAs(UnmanagedType.BStr)] string sPathToExec, [In, MarshalAs(UnmanagedType.BStr)] string sParam, [In] bool bShowGUI, [In] int nCompletionSign, [In] double dDelay, out bool pbResult);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(13)]
		public virtual extern int InitModel([In] int iModelID, [In] int nRunType, [In, MarshalAs(UnmanagedType.BStr)] string sModelStringID, [In] int iOutFilesCount, [In, MarshalAs(UnmanagedType.BStr)] string sSettings);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(14)]
		public virtual extern bool CopyFile([In] int iModelID, [In, MarshalAs(UnmanagedType.BStr)] string sPathFileSrc, [In, MarshalAs(UnmanagedType.BStr)] string sPathFileDest);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern void ClearLog();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern void Init([In, MarshalAs(UnmanagedType.BStr)] string sCacheDirectoryPath);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(17)]
		public virtual extern bool Connected([In, MarshalAs(UnmanagedType.BStr)] string sSessionID, [In, MarshalAs(UnmanagedType.BStr)] string sServerIP);

		[DispId(18)]
		public virtual extern int LogWorkMode
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
	}
}
