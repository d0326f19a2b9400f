/*
 * Imports a COM interface whose two methods exchange integer values and strings with a COM object,
 * mostly through by-reference parameters that the callee may overwrite. The interface has no
 * InterfaceType attribute, so it is dual, and declaration order fixes its vtable slots. GetRegInfo
 * takes slot 7, after the three IUnknown and four IDispatch slots, and ManageNetLicense takes slot
 * 8, so the members must not be reordered.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Interface IDllFuncCallHpr
	/// </summary>
	[ComImport]
	[Guid("673B3067-DE10-4155-9085-330A42D0043C")]
	[TypeLibType(4288)]
	public interface IDllFuncCallHpr
	{
		[DispId(0x00000001)]
		void GetRegInfo ([In] ref int hWnd,[In,Out] ref int KeyWhatToDo,[In,MarshalAs(UnmanagedType.BStr)] string IOSODir,[In,Out] ref int LRNVarMax,[In,Out] ref int LRNObjMax,[In,Out] ref int LRNConMax,[In,Out] ref int NSimMax,[In,Out] ref int NCPUMax,[In,Out,MarshalAs(UnmanagedType.BStr)] ref string LRRegOwner,[In,Out,MarshalAs(UnmanagedType.BStr)] ref string LRRegOrganization,[In,Out] ref int LRLEY,[In,Out] ref int LRLYM,[In,Out] ref int LRLED,[In,Out] ref int iLanguageCode,[In,Out] ref int iLicenseType,[In,Out] ref int LicenseSerialNumber,[In,Out] ref int iTechSupportCode,[In,Out] ref int TSED_Y,[In,Out] ref int TSED_M,[In,Out] ref int TSED_D) ; 
		/// <summary>
		/// Here iLanguageCode and ILicenseSerialNumber are passed by value, unlike the matching
		/// by-reference parameters of GetRegInfo.
		/// </summary>
		[DispId(0x00000002)]
		void ManageNetLicense ([In] ref int hWnd,[In,MarshalAs(UnmanagedType.BStr)] string IOSODir,[In] int iLanguageCode,[In] int ILicenseSerialNumber,[Out,In] ref int IRetCode) ; 
	}
}
